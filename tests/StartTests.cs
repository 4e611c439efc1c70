/*
 * Checks start-up and layout: a first start logs the installation and opens the tutorial game, a
 * second start on the same preferences file opens the menu, the menu buttons enter and leave each
 * game type, the menu and grid are sized from the screen, the popups confirm restart or return,
 * and rotation is locked to portrait.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
	[Fact]
	public void firstStartOpensTheTutorialAndASecondStartTheMenu ()
	{
		Play.firstStart ();

		Assert.True (Play.logged ("Analytics: Installation / Game Installed / Game Installed / 1"));
		Assert.Equal (1, PlayerPrefs.GetInt ("UserRank"));
		Assert.Equal ("MainGame", Play.scene ());
		Assert.Equal ("howToPlay", Play.mainGame ().gameType);
		Assert.Equal (9, GameObject.Find ("ButtonsP1").transform.childCount);
		Assert.Equal (9, GameObject.Find ("ButtonsP2").transform.childCount);
		string[] cells = Enumerable.Range (0, 36).Select (i => GameObject.Find ("GameBoard").transform.GetChild (i).GetComponentInChildren<Text> ().text).ToArray ();
		// The 36 cells hold each distinct product of two numbers from 1 to 9, in ascending order,
		// and each hint starts with 3 uses.
		Assert.Equal ("1 2 3 4 5 6 7 8 9 10 12 14 15 16 18 20 21 24 25 27 28 30 32 35 36 40 42 45 48 49 54 56 63 64 72 81", string.Join (" ", cells));
		Assert.Equal ("Available moves x 3", Play.text ("ButtonAvailableMoves"));
		Assert.Equal ("Fatal moves x 3", Play.text ("ButtonFatalMoves"));
		Assert.Equal ("Auto move x 3", Play.text ("ButtonAutoMove"));

		// Starting again on the same preferences file opens the menu and logs no installation.
		Example.start (Play.prefsPath, 1);
		Assert.Equal ("MainMenu", Play.scene ());
		Assert.DoesNotContain (Host.log, l => l.StartsWith ("Analytics: Installation"));
	}

	[Fact]
	public void theMenuButtonsStartEachGameType ()
	{
		Play.startAtMenu ();
		foreach (string gameType in new [] { "singlePlayer", "multiPlayer", "onlinePlayer", "howToPlay" }) {
			Example.run ("click " + gameType);
			Assert.Equal ("MainGame", Play.scene ());
			Assert.Equal (gameType, Play.mainGame ().gameType);
			// Only the single-player game plays against a bot.
			Assert.Equal (gameType == "singlePlayer", Play.mainGame ().isPlayerBot);
			Example.run ("escape");
			Assert.Equal ("MainMenu", Play.scene ());
		}
	}

	[Fact]
	public void theMainMenuIsLaidOutForTheScreen ()
	{
		Play.startAtMenu ();
		Assert.Equal (new Vector2 (720, 100), size ("PanelMenuTop"));
		Assert.Equal (new Vector2 (700, 140), size ("PanelMenuAdvert"));
		Assert.Equal (new Vector2 (700, 1000), size ("PanelMenuNav"));
		// The nav panel is 1000 high in nine slots; multiPlayer sits at the centre of the fourth
		// slot from the top, so its y from the panel centre is 500 - 55.6 - 333.3 ≈ 111.1.
		float slot = 1000 / 9f;
		Assert.Equal (500 - slot / 2 - slot * 3, GameObject.Find ("multiPlayer").transform.localPosition.y, 3);
		Assert.Equal (650, GameObject.Find ("ButtonSettings").transform.position.x);
		Assert.Equal (530, GameObject.Find ("ButtonRate").transform.position.x);
		Assert.Equal (new Vector2 (360, 60), size ("LevelProgressBar"));
		Assert.NotNull (GameObject.Find ("LevelTag"));

		// At 1280 × 720 the top panel is 128 high, the advert 1280 / 9 ≈ 142.2 and the nav takes
		// the rest, 720 - 128 - 142.2 ≈ 449.8; the progress bar becomes a 140 square and LevelTag
		// is removed.
		Example.run ("screen 1280 720");
		Assert.Equal (new Vector2 (1280, 128), size ("PanelMenuTop"));
		Assert.Equal (1280 / 9f, size ("PanelMenuAdvert").y, 3);
		Assert.Equal (720 - 128 - 1280 / 9f, size ("PanelMenuNav").y, 3);
		Assert.Equal (new Vector2 (140, 140), size ("LevelProgressBar"));
		Assert.Null (GameObject.Find ("LevelTag"));
	}

	[Fact]
	public void thePopupsConfirmRestartAndReturnToTheMenu ()
	{
		Play.startGame ("multiPlayer");
		Example.run ("click ButtonMenu");
		Assert.Equal ("Return to the main menu?", Play.text ("PopupTitle"));
		// Each popup shows only its own confirm button: the return popup lacks the restart
		// confirm, and the restart popup lacks the return button.
		Assert.Null (GameObject.Find ("ButtonRestartGameConfirm"));
		Example.run ("click ButtonReturnGame");
		Assert.Null (GameObject.Find ("PanelGameEnded"));

		Example.run ("p1 3");
		Example.run ("click ButtonRestartGame");
		Assert.Equal ("Restart the game?", Play.text ("PopupTitle"));
		Assert.Null (GameObject.Find ("ButtonReturnMenu"));
		Example.run ("click ButtonRestartGameConfirm");
		Assert.Equal ("MainGame", Play.scene ());
		// Confirming the restart clears lastPlayerMove to 0 after player 1's pick of 3.
		Assert.Equal (0, Play.mainGame ().lastPlayerMove);

		Example.run ("click ButtonMenu");
		Example.run ("click ButtonReturnMenu");
		Assert.Equal ("MainMenu", Play.scene ());

		Example.run ("click multiPlayer");
		Example.run ("escape");
		Assert.Equal ("MainMenu", Play.scene ());
	}

	[Fact]
	public void theGridLayoutSizesCellsFromItsRect ()
	{
		Play.startGame ("multiPlayer");
		Assert.Equal (new Vector2 (110, 110), size ("GridItem(Clone)"));
		Assert.Equal (new Vector2 (76, 80), size ("ActionButton(Clone)"));

		AutoGridLayout layout = new GameObject ("Grid").AddComponent<AutoGridLayout> ();
		layout.m_IsColumn = true;
		layout.m_Column = 6;
		layout.rectTransform.sizeDelta = new Vector2 (600, 200);
		layout.CalculateLayoutInputHorizontal ();
		// Six columns across 600 give 100-wide cells, and with no children the height stays 200;
		// seven children need two rows, so the height becomes 200 / 2 = 100.
		Assert.Equal (new Vector2 (100, 200), layout.cellSize);
		for (int i = 0; i < 7; i++) {
			new GameObject ("Cell").transform.SetParent (layout.transform, false);
		}
		layout.CalculateLayoutInputHorizontal ();
		Assert.Equal (new Vector2 (100, 100), layout.cellSize);
	}

	[Fact]
	public void rotationIsLockedToPortraitAfterStartAndResume ()
	{
		Play.startAtMenu ();
		Assert.True (Screen.autorotateToPortrait);
		Assert.False (Screen.autorotateToPortraitUpsideDown || Screen.autorotateToLandscapeLeft || Screen.autorotateToLandscapeRight);

		// Rotation enabled during a pause stays until resume, which locks the screen back to
		// portrait.
		Screen.autorotateToLandscapeLeft = true;
		Example.run ("pause");
		Assert.True (Screen.autorotateToLandscapeLeft);
		Example.run ("resume");
		Assert.False (Screen.autorotateToLandscapeLeft);
	}

	private static Vector2 size (string name)
	{
		return GameObject.Find (name).GetComponent<RectTransform> ().sizeDelta;
	}
}
