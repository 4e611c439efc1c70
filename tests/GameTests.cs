/*
 * Drives whole games through text commands and checks the rules they enforce: which cell a pick
 * claims, whose buttons respond, three-in-a-row and draw results, the rotation switch, the bot at
 * each level, the rank and loss counters, the hint buttons, the tutorial and each kind of winning
 * line. Each test starts from a fresh preferences file written by Play, so counters begin anew.
 * Picks alternate players, and each pick after the first claims the cell of its product with the
 * opponent's last pick.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
	[Fact]
	public void twoPlayersClaimProductsUntilThreeInARowOrADraw ()
	{
		Play.startGame ("multiPlayer");
		// Player 1's opening 3 claims nothing, and player 2's 4 then claims 3 × 4 = 12. Afterwards
		// player 1 may not pick 3, whose product 12 is taken, and player 2's buttons do not
		// respond on player 1's turn.
		Play.picks (1, 3, 4);
		Assert.Equal (2, Play.owner (12));
		Assert.Equal (GameController.player2color, Play.cellColor (12));
		Assert.False (Host.responds (Play.numberButton (1, 3)));
		Assert.False (Host.responds (Play.numberButton (2, 5)));

		// Blue claims 2, 8 and 16, a column.
		Example.run ("click ButtonRestartGame");
		Example.run ("click ButtonRestartGameConfirm");
		// Trace: red's 1 takes 1, blue's 2 takes 2, red's 2 takes 4, blue's 4 takes 8, red's 8
		// takes 32, blue's 2 takes 16.
		Play.picks (1, 1, 1, 2, 2, 4, 8, 2);
		Assert.Equal ("Blue won", Play.text ("PopupTitle"));

		// Red claims 1, 8 and 18, a diagonal.
		Example.run ("click ButtonRestartGameConfirm");
		// Trace: red takes 1, blue 2, red 8, blue 12, red 18.
		Play.picks (1, 1, 1, 2, 4, 3, 6);
		Assert.Equal ("Red won", Play.text ("PopupTitle"));

		// After red's 6, every product of 6 is owned.
		Example.run ("click ButtonRestartGameConfirm");
		Play.picks (1, 5, 6, 1, 4, 3, 8, 6, 9, 2, 7, 6, 6);
		Assert.Equal ("Draw", Play.text ("PopupTitle"));
	}

	[Fact]
	public void theRotationSwitchTurnsTheBoardOnPlayerTwosTurn ()
	{
		Play.startGame ("multiPlayer");
		Example.run ("click ButtonScreenRotation");
		// Switching it on stores ScreenRotation as 1 and removes the off icon.
		Assert.Equal (1, PlayerPrefs.GetInt ("ScreenRotation"));
		Assert.Null (GameObject.Find ("IconRotationOff"));

		// After player 1 picks it is player 2's turn, so player 1's buttons and the cell texts are
		// expected at 180 degrees; player 2's buttons read 0 after its own pick.
		Example.run ("p1 3");
		Assert.Equal (180, GameObject.Find ("ButtonsP1").transform.eulerAngles.z);
		Assert.Equal (180, Play.mainGame ().gridCells [12].getGridGameObject ().transform.FindChild ("Text").eulerAngles.z);
		Example.run ("p2 4");
		Assert.Equal (0, GameObject.Find ("ButtonsP2").transform.eulerAngles.z);

		Example.run ("p1 5");
		// Switching off while player 2 is to move resets ScreenRotation to 0 and turns player 1's
		// buttons back at once.
		Example.run ("click ButtonScreenRotation");
		Assert.Equal (0, PlayerPrefs.GetInt ("ScreenRotation"));
		Assert.NotNull (GameObject.Find ("IconRotationOff"));
		Assert.Equal (0, GameObject.Find ("ButtonsP1").transform.eulerAngles.z);
	}

	[Fact]
	public void theBotAnswersEachPickAtEveryLevel ()
	{
		// Labels are indexed level - 1, so Level1 maps to "Easy" and Level4 to "Master".
		string[] labels = { "Easy", "Medium", "Hard", "Master" };
		for (int level = 1; level <= 4; level++) {
			Play.startGame ("singlePlayer");
			Example.run ("click Level" + level);
			Example.run ("p1 3");
			// The bot answers inside the same command: the turn is back with player 1 and exactly
			// one cell belongs to player 2.
			Assert.Equal (1, Play.mainGame ().currentPlayer);
			Assert.Single (Play.mainGame ().gridCells, c => c != null && c.getOwner () == 2);

			Play.playToEnd ();
			string message = Play.text ("PopupTitle");
			// Any result but "You won" is logged as Lost, so a draw at level 4 expects "... /
			// singlePlayer Game Lost Master / 1".
			string result = message == "You won" ? "Won" : "Lost";
			Assert.Contains (message, new [] { "You won", "You lost", "Draw" });
			Assert.True (Play.logged ("Analytics: Game Ended / Game " + result + " / singlePlayer Game " + result + " " + labels [level - 1] + " / 1"));
		}
	}

	[Fact]
	public void winsRaiseTheRankAndEverySecondLossShowsAnAdvert ()
	{
		Play.startGame ("singlePlayer");
		GameController game = GameController.getInstance ();
		Example.run ("click Level2");
		// With Level2 and then Level4 clicked around the first win, UserRankProgress reads 70; a
		// second win raises UserRank to 2, resets progress to 0 and logs the achievement.
		game.gameEnded (1);
		Example.run ("click Level4");
		Assert.Equal ("You won", Play.text ("PopupTitle"));
		Assert.Equal (70, PlayerPrefs.GetFloat ("UserRankProgress"));
		game.gameEnded (1);
		Assert.Equal (2, PlayerPrefs.GetInt ("UserRank"));
		Assert.Equal (0, PlayerPrefs.GetFloat ("UserRankProgress"));
		Assert.True (Play.logged ("Analytics: Achievement / Level Completed / New Level 2 / 2"));

		game.gameEnded (2);
		Host.runFrames (2);
		Assert.Equal ("You lost", Play.text ("PopupTitle"));
		// The first loss is only counted; the second shows the interstitial and resets LosesCount
		// to 0.
		Assert.Equal (1, PlayerPrefs.GetInt ("LosesCount"));
		Assert.False (Play.logged ("Ads: interstitial unexpected_platform shown"));
		game.gameEnded (2);
		Host.runFrames (2);
		Assert.True (Play.logged ("Ads: interstitial unexpected_platform shown"));
		Assert.Equal (0, PlayerPrefs.GetInt ("LosesCount"));
	}

	[Fact]
	public void hintsMarkMovesAndAreChargedOnceATurn ()
	{
		Play.startGame ("multiPlayer");
		GameController game = GameController.getInstance ();
		// Two clicks in the same turn lower the count only to 2, and player 1's 9 is marked
		// available.
		Example.run ("click ButtonAvailableMoves");
		Example.run ("click ButtonAvailableMoves");
		Assert.Equal ("Available moves x 2", Play.text ("ButtonAvailableMoves"));
		Assert.Equal (game.colorAvailable, Play.numberButtonColor (1, 9));

		// Red owns 1 and 8, so 18 completes the diagonal: after 3, 6 or 9 red answers with 6, 3 or 2.
		Play.picks (1, 1, 1, 2, 4);
		Example.run ("click ButtonFatalMoves");
		Assert.Equal ("Fatal moves x 2", Play.text ("ButtonFatalMoves"));
		Assert.Equal (new [] { 3, 6, 9 }, Enumerable.Range (1, 9).Where (n => Play.numberButtonColor (1, n).Equals (game.colorFatal)));

		// A click on a later turn is charged again, from 2 to 1; cell 36 (4 × 9) is marked, while
		// the owned 8 keeps red's color.
		Example.run ("click ButtonAvailableMoves");
		Assert.Equal ("Available moves x 1", Play.text ("ButtonAvailableMoves"));
		Assert.Equal (game.colorAvailable, Play.cellColor (36));
		Assert.Equal (GameController.player2color, Play.cellColor (8));

		// Blue's 7 takes 28 and red's 1 takes 7; this click uses the last hint, so after the next
		// two picks the button no longer responds.
		Play.picks (1, 7, 1);
		Example.run ("click ButtonAvailableMoves");
		Assert.Equal ("Available moves x 0", Play.text ("ButtonAvailableMoves"));
		Play.picks (1, 5, 6);
		Assert.False (Play.responds ("ButtonAvailableMoves"));

		// The auto move picks for player 1 and hands the turn to player 2, leaving eight owned
		// cells: 1, 2, 8, 28, 7, 35, 30 and the auto move's cell.
		Example.run ("click ButtonAutoMove");
		Assert.Equal (2, Play.mainGame ().currentPlayer);
		Assert.Equal (8, Play.mainGame ().gridCells.Count (c => c != null && c.getOwner () != 0));
		Assert.True (Play.responds ("ButtonAvailableMoves"));
	}

	[Fact]
	public void theTutorialGuidesAGameAndGrantsItsProgressOnce ()
	{
		Play.firstStart ();
		Assert.Equal ("Pick any number from 1 to 9 to start", Play.text ("TutorialMessage"));
		// The tutorial's opponent answers the first pick, claiming one cell for player 2.
		Example.run ("p1 3");
		Assert.Equal ("Now pick a number: its product with the opponent's pick claims that cell for you", Play.text ("TutorialMessage"));
		Assert.Single (Play.mainGame ().gridCells, c => c != null && c.getOwner () == 2);

		Play.playToEnd ();
		Assert.Equal ("", Play.text ("TutorialMessage"));
		Assert.Equal ("Tutorial completed: you are ready to play", Play.text ("PopupTitle"));
		Assert.Equal (1, PlayerPrefs.GetInt ("TutorialProgressEarned"));

		// Playing howToPlay again from the menu must not log "Demo Completed" a second time.
		Example.run ("click ButtonReturnMenu");
		Example.run ("click howToPlay");
		Play.playToEnd ();
		Assert.Single (Host.log, l => l.Contains ("Demo Completed"));
	}

	[Fact]
	public void threeOwnCellsWinOnEveryLine ()
	{
		Play.startGame ("multiPlayer");
		MainGame mainGame = Play.mainGame ();
		// Each line is a row, a column or one of two diagonals. initVariables and initGrid clear
		// ownership before each line, so two owned cells must not win and the third must.
		int[][] lines = { new [] { 7, 8, 9 }, new [] { 4, 10, 20 }, new [] { 1, 8, 18 }, new [] { 6, 12, 20 } };
		foreach (int[] line in lines) {
			mainGame.initVariables ();
			GameController.getInstance ().initGrid ();
			foreach (int value in line.Take (2)) {
				mainGame.gridCells [value].setOwner (1);
			}
			Assert.False (GameController.getInstance ().checkGameResult ());
			mainGame.gridCells [line [2]].setOwner (1);
			Assert.True (GameController.getInstance ().checkGameResult ());
		}
	}
}
