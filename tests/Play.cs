using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Starts the example's game on a fresh preferences file and reads what the scenes show.
/// </summary>
public static class Play
{
	public static string prefsPath;

	/** A first start: the tutorial opens */
	public static void firstStart ()
	{
		prefsPath = Path.GetTempFileName ();
		File.Delete (prefsPath);
		Example.start (prefsPath, 1);
	}

	/** A later start: the main menu opens */
	public static void startAtMenu ()
	{
		prefsPath = Path.GetTempFileName ();
		File.WriteAllLines (prefsPath, new [] { "InstalledGame=1", "TutorialShown=1" });
		Example.start (prefsPath, 1);
	}

	public static void startGame (string gameType)
	{
		startAtMenu ();
		Example.run ("click " + gameType);
	}

	/** Picks alternately for player 1 and player 2, starting with the given player */
	public static void picks (int firstPlayer, params int[] moves)
	{
		foreach (int move in moves) {
			Example.run ("p" + firstPlayer + " " + move);
			firstPlayer = 3 - firstPlayer;
		}
	}

	public static string scene ()
	{
		return SceneManager.GetActiveScene ().name;
	}

	public static MainGame mainGame ()
	{
		return GameObject.Find ("PreLoader").GetComponent<MainGame> ();
	}

	public static string text (string name)
	{
		return GameObject.Find (name).GetComponentInChildren<Text> ().text;
	}

	public static bool responds (string name)
	{
		return Host.responds (GameObject.Find (name).GetComponent<Button> ());
	}

	public static Button numberButton (int player, int number)
	{
		return GameObject.Find ("ButtonsP" + player).transform.GetChild (number - 1).GetComponent<Button> ();
	}

	public static Color numberButtonColor (int player, int number)
	{
		return numberButton (player, number).GetComponent<Image> ().color;
	}

	public static Color cellColor (int value)
	{
		return mainGame ().gridCells [value].getGridGameObject ().GetComponent<Image> ().color;
	}

	public static int owner (int value)
	{
		return mainGame ().gridCells [value].getOwner ();
	}

	/** Player 1 picks the first number that responds, until the end popup shows; the bot or the tutorial answers */
	public static void playToEnd ()
	{
		for (int turn = 0; turn < 40 && GameObject.Find ("PanelGameEnded") == null; turn++) {
			int number = Enumerable.Range (1, 9).First (n => Host.responds (numberButton (1, n)));
			Example.run ("p1 " + number);
		}
	}

	public static bool logged (string line)
	{
		return Host.log.Contains (line);
	}
}
