using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A number button 1–9 of one player; pressing it plays its value as the current move.
/// </summary>
public class ActionButton {
	private GameObject gameObject;
	private int value;
	private Color pressedColor;
	private Color defaultBackgroundColor;
	private Color defaultTextColor;

	/**
	 * Attach the button object; its colours are the default ones
	 */
	public void setGameObject (GameObject gameObject) {
		this.gameObject = gameObject;
		defaultBackgroundColor = gameObject.GetComponent<Image> ().color;
		defaultTextColor = gameObject.GetComponentInChildren<Text> ().color;
	}

	/**
	 * Set the value and show it on the button's label
	 */
	public void setValue (int value) {
		this.value = value;
		gameObject.GetComponentInChildren<Text> ().text = value.ToString ();
	}

	/**
	 * The player's colour, which the button takes when it is pressed
	 */
	public void setGuiButtonPressedColor (Color color) {
		pressedColor = color;
	}

	public void setGuiButtonColor (Color background, Color text) {
		gameObject.GetComponent<Image> ().color = background;
		gameObject.GetComponentInChildren<Text> ().color = text;
	}

	public void setGuiButtonDefaultColor () {
		setGuiButtonColor (defaultBackgroundColor, defaultTextColor);
	}

	public void setButtonInteractable (bool interactable) {
		gameObject.GetComponent<Button> ().interactable = interactable;
	}

	/**
	 * Play this button's value as the current player's move
	 */
	public void takeAction () {
		GameController.getInstance ().makeMove (value);
	}
}
