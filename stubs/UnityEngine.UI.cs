// Stand-in for Unity's UnityEngine.UI: buttons, texts, images and the grid layout group.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent ();

		internal override Component copyFor (GameObject owner)
		{
			Button copy = (Button) base.copyFor (owner);
			copy.onClick = new ButtonClickedEvent ();
			return copy;
		}
	}

	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
	}

	/// <summary>
	/// Lays its children out in cells of cellSize; the frame loop calls CalculateLayoutInputHorizontal
	/// on each active group, then sizes the children to cellSize.
	/// </summary>
	public class GridLayoutGroup : Behaviour
	{
		public RectOffset padding = new RectOffset ();
		public Vector2 spacing;
		public Vector2 cellSize;

		public RectTransform rectTransform {
			get { return (RectTransform) transform; }
		}

		public virtual void CalculateLayoutInputHorizontal ()
		{
		}
	}
}
