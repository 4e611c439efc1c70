// The host's part of the Unity editor: builds the scenes PreLoader, MainMenu and MainGame as Unity
// would load them, with the names the scripts look up and the fields their inspectors set, and the
// two prefabs.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Dark grey, 50 of 255 in each channel, given to every text built here.
	/// </summary>
	private static Color textColor = new Color32 (50, 50, 50, 255);

	/** Registers the three scenes and the prefabs "Prefabs/ActionButton" and "Prefabs/GridItem" */
	public static void register ()
	{
		// The prefab is built like any object, then registerResource takes it out of the scene
		// roots, so it is neither shown nor destroyed by a scene load; Resources.Load gives it
		// back.
		GameObject actionButton = button ("ActionButton", null, 0, 0, 76, 76, "");
		Host.registerResource ("Prefabs/ActionButton", actionButton);
		GameObject gridItem = new GameObject ("GridItem");
		gridItem.AddComponent<Image> ();
		// The grid item's label must be a child named Text, as GridElement looks it up by that
		// name.
		text ("Text", gridItem, 0, 0, 110, 110, "");
		Host.registerResource ("Prefabs/GridItem", gridItem);

		// Only the builders are stored; Host.loadScene runs one when its scene loads, with each
		// Awake held until the builder returns, so fields set here are in place by then.
		Host.registerScene ("PreLoader", buildPreLoader);
		Host.registerScene ("MainMenu", buildMainMenu);
		Host.registerScene ("MainGame", buildMainGame);
	}

	private static void buildPreLoader ()
	{
		// Other code finds this object by the name PreLoader to reach the MainGame and PreLoader
		// components on it.
		GameObject preLoader = new GameObject ("PreLoader");
		PreLoader loader = preLoader.AddComponent<PreLoader> ();
		loader.googleAnalytics = preLoader.AddComponent<GoogleAnalyticsV3> ();
		preLoader.AddComponent<MainGame> ();
		preLoader.AddComponent<LanguageHelper> ();
		preLoader.AddComponent<RotationLockTester> ();
	}

	private static void buildMainMenu ()
	{
		MainMenu mainMenu = new GameObject ("MenuController").AddComponent<MainMenu> ();
		MainMenuSceneController controller = new GameObject ("MainMenuSceneController").AddComponent<MainMenuSceneController> ();

		controller.panelMenuTop = panel ("PanelMenuTop", null, 0, 0, 720, 100);
		GameObject topButtons = panel ("TopButtons", controller.panelMenuTop, 0, 0, 720, 100);
		button ("ButtonSettings", topButtons, 0, 0, 80, 80, "Settings");
		// Inactive, so GameObject.Find and show pass it by.
		button ("ButtonShare", topButtons, 0, 0, 80, 80, "Share").SetActive (false);
		button ("ButtonRate", topButtons, 0, 0, 80, 80, "Rate");
		GameObject levelBar = panel ("LevelProgressBar", controller.panelMenuTop, -180, 0, 360, 60);
		text ("LevelTag", levelBar, 0, 20, 100, 30, "Level");
		text ("LevelDisplay", levelBar, 0, 0, 100, 30, "");
		mainMenu.panelOnlineUsersCounter = panel ("PanelOnlineUsersCounter", controller.panelMenuTop, 0, -80, 400, 50);
		RectTransform counter = mainMenu.panelOnlineUsersCounter.GetComponent<RectTransform> ();
		// These offsets are set apart from the size and position; show prints them because they
		// are not zero.
		counter.offsetMin = new Vector2 (-200, -50);
		counter.offsetMax = new Vector2 (200, 0);
		text ("OnlineUsersText", mainMenu.panelOnlineUsersCounter, 0, 0, 400, 50, "");

		controller.panelMenuNav = panel ("PanelMenuNav", null, 0, 0, 700, 1000);
		// Each button is named after its game type, which is also its label; the foreach variable
		// is a new one each pass, so each listener starts its own type.
		foreach (string gameType in new [] { "singlePlayer", "multiPlayer", "onlinePlayer", "howToPlay" }) {
			button (gameType, controller.panelMenuNav, 0, 0, 460, 110, gameType).GetComponent<Button> ().onClick.AddListener (() => mainMenu.startGame (gameType));
		}
		controller.panelMenuAdvert = panel ("PanelMenuAdvert", null, 0, 0, 700, 140);
	}

	private static void buildMainGame ()
	{
		GameObject gameObject = new GameObject ("GameController");
		gameObject.AddComponent<AudioSource> ();
		GameController game = gameObject.AddComponent<GameController> ();

		// The board is a column layout with count 6 and padding 10 on every side.
		game.gameBoard = grid ("GameBoard", 360, 640, 700, 700, true, 6, new RectOffset (10, 10, 10, 10));
		// Program finds the two rows of number buttons by the names ButtonsP1 and ButtonsP2.
		game.actionButtonsGroupP1 = grid ("ButtonsP1", 360, 160, 716, 80, false, 1, new RectOffset ());
		game.actionButtonsGroupP2 = grid ("ButtonsP2", 360, 1120, 716, 80, false, 1, new RectOffset ());
		game.buttonAvailableMoves = button ("ButtonAvailableMoves", null, 130, 60, 220, 60, "").GetComponent<Button> ();
		game.buttonFatalMoves = button ("ButtonFatalMoves", null, 360, 60, 220, 60, "").GetComponent<Button> ();
		game.buttonAutoMove = button ("ButtonAutoMove", null, 590, 60, 220, 60, "").GetComponent<Button> ();
		game.buttonMenu = button ("ButtonMenu", null, 60, 1230, 80, 80, "Menu").GetComponent<Button> ();
		game.buttonRestartGame = button ("ButtonRestartGame", null, 660, 1230, 80, 80, "Restart").GetComponent<Button> ();
		// Unlike the other buttons this one has no Image or label, only the two icon children.
		GameObject rotation = panel ("ButtonScreenRotation", null, 360, 1230, 80, 80);
		game.buttonScreenRotation = rotation.AddComponent<Button> ();
		panel ("IconRotationOn", rotation, 0, 0, 60, 60).AddComponent<Image> ();
		panel ("IconRotationOff", rotation, 0, 0, 60, 60).AddComponent<Image> ();
		game.textTimerText = text ("TimerText", null, 360, 1180, 200, 40, "");
		game.tutorialMessage = text ("TutorialMessage", null, 360, 240, 700, 60, "");

		game.panelGameEnded = panel ("PanelGameEnded", null, 360, 640, 600, 400);
		game.panelGameEnded.AddComponent<Image> ();
		game.popupTitleMessage = text ("PopupTitle", game.panelGameEnded, 0, 100, 560, 80, "");
		game.buttonRestartGameConfirm = button ("ButtonRestartGameConfirm", game.panelGameEnded, -190, -100, 180, 80, "").GetComponent<Button> ();
		game.buttonReturnMenu = button ("ButtonReturnMenu", game.panelGameEnded, 0, -100, 180, 80, "").GetComponent<Button> ();
		game.buttonReturnGame = button ("ButtonReturnGame", game.panelGameEnded, 190, -100, 180, 80, "").GetComponent<Button> ();

		// Named clips, as the AudioSource stub logs a clip's name when played.
		game.audioCapture = new AudioClip { name = "capture" };
		game.audioWin = new AudioClip { name = "win" };
		game.audioLose = new AudioClip { name = "lose" };

		// Level buttons stand 160 apart from x 120: levels 1 to 4 sit at 120, 280, 440 and 600.
		for (int level = 1; level <= 4; level++) {
			// A copy per pass: the for variable is shared by all the closures, so without it every
			// button would select level 5.
			int botLevel = level;
			button ("Level" + level, null, 120 + 160 * (level - 1), 1040, 140, 50, "Level " + level).GetComponent<Button> ().onClick.AddListener (() => game.selectGameLevel (botLevel));
		}
	}

	private static GameObject panel (string name, GameObject parent, float x, float y, float width, float height)
	{
		GameObject panel = new GameObject (name);
		if (parent != null) {
			// With false the local position is kept, and it is set right after in any case;
			// without a parent the object stays a scene root.
			panel.transform.SetParent (parent.transform, false);
		}
		panel.transform.localPosition = new Vector3 (x, y);
		// Every GameObject here has a RectTransform, so this lookup finds one.
		panel.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width, height);
		return panel;
	}

	private static Text text (string name, GameObject parent, float x, float y, float width, float height, string content)
	{
		Text text = panel (name, parent, x, y, width, height).AddComponent<Text> ();
		text.text = content;
		text.color = textColor;
		return text;
	}

	/** A button with an image and a child "Text" that holds its label */
	private static GameObject button (string name, GameObject parent, float x, float y, float width, float height, string label)
	{
		GameObject button = panel (name, parent, x, y, width, height);
		button.AddComponent<Image> ();
		button.AddComponent<Button> ();
		// The label is a child named Text, sized like the button, which show folds into the
		// button's line.
		text ("Text", button, 0, 0, width, height, label);
		return button;
	}

	private static GameObject grid (string name, float x, float y, float width, float height, bool isColumn, int count, RectOffset padding)
	{
		GameObject grid = panel (name, null, x, y, width, height);
		AutoGridLayout layout = grid.AddComponent<AutoGridLayout> ();
		// The column and row counts are both set to count.
		layout.m_IsColumn = isColumn;
		layout.m_Column = count;
		layout.m_Row = count;
		layout.padding = padding;
		// Four units between cells in both directions.
		layout.spacing = new Vector2 (4, 4);
		return grid;
	}
}
