// The host program: starts the game by loading the scene PreLoader, then reads commands from standard
// input, one a line; after each it runs frames for a few simulated seconds. Log lines print as they come.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs in fixed steps of simulated time, so each command's effects show in the log lines that
/// follow it.
/// </summary>
public static class Example
{
	/// <summary>
	/// Simulated seconds run after the start and after each command; with frames of 0.05 seconds
	/// this is 60 frames, as runFrames stops once less than half a frame is left.
	/// </summary>
	public const float secondsPerCommand = 3;

	public static void Main (string[] args)
	{
		// The prefs file defaults to playerprefs.txt; the seed for Random comes from the tick
		// count, so runs differ.
		start (args.Length > 0 ? args [0] : "playerprefs.txt", Environment.TickCount);
		string line;
		// Stops at end of input or when run returns false for quit.
		while ((line = Console.ReadLine ()) != null && run (line)) {
		}
	}

	/** Starts the game with its preferences kept in the given file */
	public static void start (string prefsPath, int seed)
	{
		// reset goes first, as it clears the scene and resource tables that register fills;
		// LoadScene only marks PreLoader pending, so it is built at the end of the first frame.
		Host.reset (prefsPath, seed);
		Scenes.register ();
		SceneManager.LoadScene ("PreLoader");
		Host.runFrames (secondsPerCommand);
	}

	/** Carries out one command and runs frames after it; false for quit */
	public static bool run (string command)
	{
		// Runs of spaces give no empty words, so a blank line has zero words and falls to the
		// usage text.
		string[] words = command.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (words.Length == 0 ? "" : words [0]) {
			case "quit":
				return false;
			case "click":
				click (GameObject.Find (words [1]), words [1]);
				break;
			case "p1":
			case "p2":
				// A missing number throws IndexOutOfRangeException and a non-number
				// FormatException; both end in the catch below.
				int number = int.Parse (words [1]);
				GameObject row = GameObject.Find (words [0] == "p1" ? "ButtonsP1" : "ButtonsP2");
				// Numbers 1 to 9 pick the row's children by index, so p2 3 clicks the third child
				// of ButtonsP2; any other number, or an absent row, reports no button.
				click (row != null && number >= 1 && number <= 9 ? row.transform.GetChild (number - 1).gameObject : null, command);
				break;
			case "escape":
				Host.pressKey (KeyCode.Escape);
				break;
			case "pause":
			case "resume":
				Host.pause (words [0] == "pause");
				break;
			case "remote":
				GameServer.deliverOpponentMove (int.Parse (words [1]));
				break;
			case "screen":
				Screen.width = int.Parse (words [1]);
				Screen.height = int.Parse (words [2]);
				break;
			case "show":
				show ();
				break;
			default:
				Console.WriteLine ("commands: click NAME, p1 N, p2 N, escape, pause, resume, remote N, screen W H, show, quit");
				break;
			}
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
			Console.WriteLine ("not understood: " + command);
		}
		// Frames run after every command but quit, even one not understood.
		Host.runFrames (secondsPerCommand);
		return true;
	}

	private static void click (GameObject target, string what)
	{
		Button button = target == null ? null : target.GetComponent<Button> ();
		if (button == null) {
			Console.WriteLine ("no button: " + what);
		} else if (!Host.click (button)) {
			Console.WriteLine (what + " does not respond");
		}
	}

	/** Prints the active scene: each active object, then the board */
	private static void show ()
	{
		Console.WriteLine ("scene " + SceneManager.GetActiveScene ().name + ", screen " + Screen.width + "x" + Screen.height
			+ ", autorotate portrait " + Screen.autorotateToPortrait + ", portrait upside down " + Screen.autorotateToPortraitUpsideDown
			+ ", landscape left " + Screen.autorotateToLandscapeLeft + ", landscape right " + Screen.autorotateToLandscapeRight);
		foreach (GameObject root in Host.rootObjects ()) {
			show (root, "");
		}
		MainGame mainGame = GameObject.Find ("PreLoader").GetComponent<MainGame> ();
		// The board is printed only where a GameController exists and a game has filled
		// gridMatrix.
		if (GameController.getInstance () == null || mainGame.gridMatrix == null) {
			return;
		}
		Console.WriteLine ("board (B blue, R red, * marked available):");
		for (int row = 0; row < 6; row++) {
			string line = "";
			for (int column = 0; column < 6; column++) {
				GridElement cell = mainGame.gridMatrix [row, column];
				// A free cell counts as marked when its grid item's image has exactly the
				// GameController's available colour.
				bool marked = cell.getGridGameObject () != null && cell.getGridGameObject ().GetComponent<Image> ().color.Equals (GameController.getInstance ().colorAvailable);
				// Each cell is its value padded to four places and one letter, owner first: value
				// 12 owned by player 2 prints as "  12R".
				line += cell.getValue ().ToString ().PadLeft (4) + (cell.getOwner () == 1 ? "B" : cell.getOwner () == 2 ? "R" : marked ? "*" : ".");
			}
			Console.WriteLine (line);
		}
	}

	private static void show (GameObject gameObject, string indent)
	{
		if (!gameObject.activeSelf) {
			return;
		}
		RectTransform rect = gameObject.GetComponent<RectTransform> ();
		string line = indent + gameObject.name + " " + rect.sizeDelta + " at " + rect.position;
		// A child named Text without children of its own is a button label; its text goes on the
		// parent's line.
		Transform label = rect.FindChild ("Text");
		Text text = gameObject.GetComponent<Text> () ?? (label != null && label.childCount == 0 ? label.GetComponent<Text> () : null);
		Image image = gameObject.GetComponent<Image> ();
		Button button = gameObject.GetComponent<Button> ();
		if (text != null) {
			line += " \"" + text.text + "\" " + colour (text.color);
		}
		if (image != null) {
			line += " " + colour (image.color);
		}
		if (button != null) {
			line += Host.responds (button) ? " responds" : " does not respond";
		}
		if (rect.eulerAngles.z != 0) {
			line += " rotated " + rect.eulerAngles.z;
		}
		if (rect.offsetMin.x != 0 || rect.offsetMin.y != 0 || rect.offsetMax.x != 0 || rect.offsetMax.y != 0) {
			line += " offsets " + rect.offsetMin + " " + rect.offsetMax;
		}
		Console.WriteLine (line);
		foreach (Transform child in rect) {
			// Skips the label already printed on this line, so it is not listed twice.
			if (text == null || child.GetComponent<Text> () != text) {
				show (child.gameObject, indent + "  ");
			}
		}
	}

	/// <summary>
	/// The checks go in order, so a colour equal to two of these takes the first name; any other
	/// colour prints as its ToString.
	/// </summary>
	private static string colour (Color color)
	{
		GameController game = GameController.getInstance ();
		if (color.Equals (GameController.player1color)) {
			return "blue";
		} else if (color.Equals (GameController.player2color)) {
			return "red";
		} else if (color.Equals (Color.white)) {
			return "white";
		} else if (game != null && color.Equals (game.colorAvailable)) {
			return "green";
		} else if (game != null && color.Equals (game.colorFatal)) {
			return "orange";
		}
		return color.ToString ();
	}
}
