using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A cell of the board: its value, place and owner (0 free, 1 or 2), shown by a grid item.
/// </summary>
public class GridElement {
	private int value;
	private int row;
	private int column;
	private int owner;
	private GameObject gridGameObject;
	private Color defaultBackgroundColor;
	private Color defaultTextColor;

	public GridElement (int value, int row, int column) {
		this.value = value;
		this.row = row;
		this.column = column;
	}

	/**
	 * Attach the grid item that shows this cell; its colours are the default ones
	 */
	public void setGridGameObject (GameObject gridGameObject) {
		this.gridGameObject = gridGameObject;
		defaultBackgroundColor = gridGameObject.GetComponent<Image> ().color;
		defaultTextColor = getText ().color;
	}

	public GameObject getGridGameObject () {
		return gridGameObject;
	}

	/**
	 * Show the value in the grid item's child "Text"
	 */
	public void setGuiCellValue () {
		getText ().text = value.ToString ();
	}

	public int getOwner () {
		return owner;
	}

	public void setOwner (int owner) {
		this.owner = owner;
	}

	public int getValue () {
		return value;
	}

	public int getRow () {
		return row;
	}

	public int getColumn () {
		return column;
	}

	public void setGuiCellColor (Color background, Color text) {
		gridGameObject.GetComponent<Image> ().color = background;
		getText ().color = text;
	}

	public void setGuiCellDefaultColor () {
		setGuiCellColor (defaultBackgroundColor, defaultTextColor);
	}

	/**
	 * Mark a captured cell of the winning row by swapping its background and text colours
	 */
	public void playCaptureAnimation () {
		setGuiCellColor (getText ().color, gridGameObject.GetComponent<Image> ().color);
	}

	private Text getText () {
		return gridGameObject.transform.FindChild ("Text").GetComponent<Text> ();
	}
}
