/*
 * Runs one round of a two-player board game: each turn a player picks a multiplier from 1 to 9 and
 * captures the cell whose value is that multiplier times the previous pick, and three own cells in
 * a straight line win. Start builds the button rows and board cells into the MainGame object found
 * on PreLoader, wires the UI buttons and attaches one mode controller chosen by mainGame.gameType.
 * makeMove is the turn path used by the auto-move hint and by the bot. It captures the cell,
 * checks for a win, switches currentPlayer, checks for a draw, then calls back the mode
 * controller. Hints, bot strategies and end-of-game bookkeeping all read the shared mainGame
 * state: gridCells by value, gridMatrix by row and column, lastPlayerMove and currentPlayer.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{

	/// <summary>
	/// Shared game state on the PreLoader object; this class reads and writes its grid, button
	/// arrays, currentPlayer and lastPlayerMove directly.
	/// </summary>
	private MainGame mainGame;

	/// <summary>
	/// Static, so it keeps the instance Awake found last; every UI label here passes through its
	/// getTranslatedString.
	/// </summary>
	private static LanguageHelper languageHelper;


	/// <summary>
	/// Highlight for multipliers and cells the current player may still take, applied by
	/// actionShowAvailableMoves.
	/// </summary>
	public Color colorAvailable = new Color32 (45, 200, 115, 255);

	/// <summary>
	/// Highlight for multipliers that would let the opponent complete a line, applied by
	/// actionShowFatalMoves.
	/// </summary>
	public Color colorFatal = new Color32 (255, 100, 10, 255);

	/// <summary>
	/// Static, so other classes can read the player colours; player 1's captured cells and pressed
	/// buttons use this one, and player 2 uses player2color.
	/// </summary>
	public static Color player1color = new Color32 (50, 150, 220, 255);

	public static Color player2color = new Color32 (230, 75, 60, 255);


	/// <summary>
	/// Set to false by gameEnded; nothing in this class sets it to true.
	/// </summary>
	public bool gameStatus;


	public GameObject gameBoard;

	public GameObject actionButtonsGroupP1;

	public GameObject actionButtonsGroupP2;

	public Button buttonAvailableMoves;

	public Button buttonFatalMoves;

	public Button buttonAutoMove;

	public Button buttonMenu;

	public Button buttonScreenRotation;

	public Button buttonRestartGame;

	public Text textTimerText;


	public Button buttonRestartGameConfirm;

	public Button buttonReturnMenu;

	public Button buttonReturnGame;

	public GameObject panelGameEnded;

	public Text popupTitleMessage;

	/// <summary>
	/// Cleared when a tutorial game ends, so the end popup is not shown under a leftover
	/// instruction.
	/// </summary>
	public Text tutorialMessage;


	private GameObject prefabGridItem;

	private GameObject prefabActionButton;

	/// <summary>
	/// Set in Awake; getInstance returns the controller that awoke most recently.
	/// </summary>
	private static GameController instance;

	private static AudioSource audioSource;

	public AudioClip audioCapture;

	public AudioClip audioWin;

	public AudioClip audioLose;

	/// <summary>
	/// Hint counters per player, keyed 1 and 2 to match mainGame.currentPlayer; filled in Awake so
	/// Start can read them for the button labels.
	/// </summary>
	private Dictionary<int,Player> players = new Dictionary<int,Player>();

	/// <summary>
	/// Counts calls to makeMove. Hint actions compare it with a player's UsedAt value, so a hint
	/// repeated within the same turn is not charged again.
	/// </summary>
	private int currentTurnNumber;


	public static GameController getInstance ()
	{
		return instance;
	}

	private void Awake ()
	{
		// Set in Awake, which runs before any Start, so getInstance already works when other
		// components start.
		instance = this;

		// Prefabs are loaded by path from a Resources folder and cloned by initActionButtons and
		// initGrid.
		prefabActionButton = Resources.Load ("Prefabs/ActionButton") as GameObject;
		prefabGridItem = Resources.Load ("Prefabs/GridItem") as GameObject;

		mainGame = GameObject.Find ("PreLoader").GetComponent<MainGame> ();

		languageHelper = GameObject.Find ("PreLoader").GetComponent<LanguageHelper> ();

		players [1] = new Player ();
		players [2] = new Player ();
	}

	private void Start ()
	{
		
		// Hides advertisements for the game scene; DisplayAdCoroutine may still show an
		// interstitial after losses.
		GameObject.Find ("PreLoader").GetComponent<PreLoader> ().hideAdvertisements ();

		// initVariables runs before initActionButtons and initGrid, which fill
		// mainGame.playerButtonsP1/P2 and attach GUI objects to mainGame.gridElements.
		mainGame.initVariables ();

		initActionButtons ();

		initGrid ();


		audioSource = GetComponent<AudioSource> ();



		buttonMenu = buttonMenu.GetComponent<Button> ();

		buttonMenu.onClick.AddListener (() => {
			actionShowGoBackMenu ();
		});



		buttonScreenRotation = buttonScreenRotation.GetComponent<Button> ();

		buttonScreenRotation.onClick.AddListener (() => {
			actionSwitchScreenRotation ();
		});



		buttonRestartGame = buttonRestartGame.GetComponent<Button> ();

		buttonRestartGame.onClick.AddListener (() => {
			actionShowRestartPopup ();
		});



		buttonAvailableMoves = buttonAvailableMoves.GetComponent<Button> ();
		// Hint labels show the current player's remaining count as a translated prefix plus " x
		// 3", for example; setHintButtonStatus refreshes them only in multiPlayer.
		buttonAvailableMoves.GetComponentInChildren<Text> ().text = languageHelper.getTranslatedString ("maingame_hint_available") + " x " + players [mainGame.currentPlayer].hintCountAvailable;
		buttonAvailableMoves.onClick.AddListener (() => {
			actionShowAvailableMoves ();
		});



		buttonFatalMoves = buttonFatalMoves.GetComponent<Button> ();
		buttonFatalMoves.GetComponentInChildren<Text> ().text = languageHelper.getTranslatedString ("maingame_hint_fatal") + " x " + players [mainGame.currentPlayer].hintCountDangerous;
		buttonFatalMoves.onClick.AddListener (() => {
			actionShowFatalMoves ();
		});



		buttonAutoMove = buttonAutoMove.GetComponent<Button> ();
		buttonAutoMove.GetComponentInChildren<Text> ().text = languageHelper.getTranslatedString ("maingame_hint_auto") + " x " + players [mainGame.currentPlayer].hintCountAutoMove;
		buttonAutoMove.onClick.AddListener (() => {
			actionMakeAutoMove ();
		});



		buttonReturnMenu = buttonReturnMenu.GetComponent<Button> ();
		buttonReturnMenu.GetComponentInChildren<Text> ().text = languageHelper.getTranslatedString ("popup_return_menu_button");
		buttonReturnMenu.onClick.AddListener (() => {
			actionGoToMenu ();
		});


		buttonRestartGameConfirm = buttonRestartGameConfirm.GetComponent<Button> ();
		buttonRestartGameConfirm.GetComponentInChildren<Text> ().text = languageHelper.getTranslatedString ("popup_restart_button");
		buttonRestartGameConfirm.onClick.AddListener (() => {
			actionRestartGame ();
		});


		buttonReturnGame = buttonReturnGame.GetComponent<Button> ();
		buttonReturnGame.GetComponentInChildren<Text> ().text = languageHelper.getTranslatedString ("popup_return_game_button");
		buttonReturnGame.onClick.AddListener (() => {
			actionReturnGame ();
		});
		
			// The shared popup stays hidden until gameEnded, the menu button or the restart button
			// opens it.
			panelGameEnded.SetActive (false);

		popupTitleMessage = popupTitleMessage.GetComponent<Text> ();




		// One mode controller is attached for the four known gameType values, and any existing one
		// is destroyed and replaced by a new instance. makeMove's callback looks up the controller
		// for the same gameType. Any other gameType attaches nothing.
		if (mainGame.gameType == "singlePlayer") {
			if (GameObject.Find ("PreLoader").GetComponent<SinglePlayerController> () == null) {
				GameObject.Find ("PreLoader").AddComponent<SinglePlayerController> ();
			} else {
				Destroy (GameObject.Find ("PreLoader").GetComponent<SinglePlayerController> ());
				GameObject.Find ("PreLoader").AddComponent<SinglePlayerController> ();
			}

		} else if (mainGame.gameType == "multiPlayer") {
			if (GameObject.Find ("PreLoader").GetComponent<MultiPlayerController> () == null) {
				GameObject.Find ("PreLoader").AddComponent<MultiPlayerController> ();
			} else {
				Destroy (GameObject.Find ("PreLoader").GetComponent<MultiPlayerController> ());
				GameObject.Find ("PreLoader").AddComponent<MultiPlayerController> ();
			}

		} else if (mainGame.gameType == "onlinePlayer") {
			if (GameObject.Find ("PreLoader").GetComponent<OnlineGameController> () == null) {
				GameObject.Find ("PreLoader").AddComponent<OnlineGameController> ();
			} else {
				Destroy (GameObject.Find ("PreLoader").GetComponent<OnlineGameController> ());
				GameObject.Find ("PreLoader").AddComponent<OnlineGameController> ();
			}

		} else if (mainGame.gameType == "howToPlay") {
			if (GameObject.Find ("PreLoader").GetComponent<TutorialController> () == null) {
				GameObject.Find ("PreLoader").AddComponent<TutorialController> ();
			} else {
				Destroy (GameObject.Find ("PreLoader").GetComponent<TutorialController> ());
				GameObject.Find ("PreLoader").AddComponent<TutorialController> ();
			}
		}


	}


	private void Update ()
	{

		// In Unity the Android back key also reports Escape; this leaves the game without the
		// confirmation that buttonMenu shows.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			actionGoToMenu ();
		}
	}

	// -- ACTIONS

	// create action buttons
	public void initActionButtons ()
	{

		// Each iteration builds one button per player with value x + 1, so index x holds
		// multiplier x + 1, the mapping makeMove relies on through currentMove - 1. The
		// ActionButton locals are declared inside the loop, so each click listener captures its
		// own button and not the last one created.
		for (int x = 0; x < 9; x++) {
			ActionButton newActionButtonP1 = new ActionButton ();
			GameObject guiSelectedButtonP1 = Instantiate (prefabActionButton);
			guiSelectedButtonP1.GetComponent<Button>().onClick.AddListener(() => {
				newActionButtonP1.takeAction();
			});
			guiSelectedButtonP1.transform.SetParent (actionButtonsGroupP1.transform, false);
			newActionButtonP1.setGameObject (guiSelectedButtonP1);
			newActionButtonP1.setValue (x + 1);
			newActionButtonP1.setGuiButtonPressedColor(player1color);
			mainGame.playerButtonsP1 [x] = newActionButtonP1;


			ActionButton newActionButtonP2 = new ActionButton ();
			GameObject guiSelectedButtonP2 = Instantiate (prefabActionButton);
			guiSelectedButtonP2.GetComponent<Button>().onClick.AddListener(() => {
				newActionButtonP2.takeAction();
			});
			guiSelectedButtonP2.transform.SetParent (actionButtonsGroupP2.transform, false);
			newActionButtonP2.setGameObject (guiSelectedButtonP2);
			newActionButtonP2.setValue (x + 1);
			newActionButtonP2.setGuiButtonPressedColor(player2color);
			mainGame.playerButtonsP2 [x] = newActionButtonP2;
		}

	}

	public void initGrid ()
	{
		for (int x = 0; x < mainGame.gridElements.Length; x++) {
			GameObject guiGridItem = Instantiate (prefabGridItem);
			guiGridItem.transform.SetParent (gameBoard.transform, false);
			// Each grid element gets its GUI object, in array order, before its value label is
			// drawn.
			mainGame.gridElements [x].setGridGameObject (guiGridItem);
			mainGame.gridElements [x].setGuiCellValue();
		}
	}


	/**
	 * Set all action buttons to their default color, on start or after a player has used them
	 */
	public void resetPlayerButtonGUI ()
	{
		for (int x = 0; x < 9; x++) {
			mainGame.playerButtonsP1 [x].setGuiButtonDefaultColor();
			mainGame.playerButtonsP2 [x].setGuiButtonDefaultColor();
		}
	}

	/**
	 * Enable or disable action buttons for each player
	 */
	public void setStatusForButtons (bool player1 = false, bool player2 = false)
	{
		for (int x = 0; x < 9; x++) {
			mainGame.playerButtonsP1 [x].setButtonInteractable (player1);
			mainGame.playerButtonsP2 [x].setButtonInteractable (player2);

				// A multiplier is closed in both rows when the cell it would capture,
				// lastPlayerMove times (x + 1), is already owned. For example, with lastPlayerMove
				// 4 and cell 12 owned, index 2 (multiplier 3) is disabled. The check is skipped on
				// the first move, when lastPlayerMove is 0.
				if (mainGame.lastPlayerMove > 0 && mainGame.gridCells [mainGame.lastPlayerMove * (x + 1)].getOwner() > 0) {
				// disable already selected
				mainGame.playerButtonsP1 [x].setButtonInteractable (false);
				mainGame.playerButtonsP2 [x].setButtonInteractable (false);
			}
		}

		// Hint buttons follow whether either player may act, so they are off between turns and
		// after the game ends.
		if (player1 || player2) {
			setHintButtonStatus (true);
		} else {
			setHintButtonStatus (false);
		}

	}

	/**
	 * Set hint buttons interactable and refresh their counters
	 */
	public void setHintButtonStatus (bool status)
	{

		// Each hint button is optional; a null reference is skipped.
		if (buttonAvailableMoves != null) {
			buttonAvailableMoves.interactable = status;
			// Labels are rewritten here only in multiPlayer; other modes keep the text set in
			// Start or by the hint action.
			if (mainGame.gameType == "multiPlayer") {
				buttonAvailableMoves.GetComponentInChildren<Text> ().text = languageHelper.getTranslatedString ("maingame_hint_available") + " x " + players [mainGame.currentPlayer].hintCountAvailable;
			}

			// Disabling the Button component at the current player's zero count stops clicks even
			// while interactable is set to true; a player with hints left enables it again.
			buttonAvailableMoves.enabled = players [mainGame.currentPlayer].hintCountAvailable != 0;
		} 
		if (buttonFatalMoves != null) {
			buttonFatalMoves.interactable = status;
			if (mainGame.gameType == "multiPlayer") {
				buttonFatalMoves.GetComponentInChildren<Text> ().text = languageHelper.getTranslatedString ("maingame_hint_fatal") + " x " + players [mainGame.currentPlayer].hintCountDangerous;
			}

			buttonFatalMoves.enabled = players [mainGame.currentPlayer].hintCountDangerous != 0;
		} 
		
		if (buttonAutoMove != null) {
			buttonAutoMove.interactable = status;
			if (mainGame.gameType == "multiPlayer") {
				buttonAutoMove.GetComponentInChildren<Text> ().text = languageHelper.getTranslatedString ("maingame_hint_auto") + " x " + players [mainGame.currentPlayer].hintCountAutoMove;
			}

			buttonAutoMove.enabled = players [mainGame.currentPlayer].hintCountAutoMove != 0;
		}

	}

	/**
	 * Perform Move For Game 
	 */
	public void makeMove (int currentMove)
	{
		// Incremented first, so a hint used before this call no longer matches the turn number and
		// its next use is charged.
		currentTurnNumber++;
		audioSource.clip = audioCapture;
		audioSource.Play ();

		// The first move of a game (lastPlayerMove 0) captures nothing; it only sets the
		// multiplier the next player must build on. Otherwise, with last pick 6 and current pick 7
		// for example, cell 42 goes to the mover.
		if (mainGame.lastPlayerMove != 0) {

			int moveCell = currentMove * mainGame.lastPlayerMove;

			mainGame.gridCells [moveCell].setOwner (mainGame.currentPlayer);
			if (mainGame.currentPlayer == 1) {
				mainGame.gridCells [moveCell].setGuiCellColor (player1color, Color.white);
			} else {
				mainGame.gridCells [moveCell].setGuiCellColor (player2color, Color.white);
			}
		}

		// Runs after the capture, so the new owner's colour stays while hint colours on free cells
		// are cleared.
		clearHintsFromGrid ();

		// Must be set before the draw check and the mode callback, which both compute cells from
		// lastPlayerMove.
		mainGame.lastPlayerMove = currentMove;

		resetPlayerButtonGUI ();

		if (mainGame.currentPlayer == 1) {
			mainGame.playerButtonsP1 [currentMove-1].setGuiButtonColor(player1color, Color.white);
		} else {
			mainGame.playerButtonsP2 [currentMove-1].setGuiButtonColor(player2color, Color.white);
		}

		// Checked while currentPlayer is still the mover, since checkGameResult only looks at
		// currentPlayer's cells.
		if (checkGameResult ()) {
			gameEnded (mainGame.currentPlayer);
			return;
		}

		if (mainGame.currentPlayer == 1) {
			mainGame.currentPlayer = 2;
		} else {
			mainGame.currentPlayer = 1;
		}



		// After the switch, this asks whether the next player has any free cell left; if none
		// remains, the game ends as a draw with winner 0.
		if (findAvailableMultipliers ().Count == 0) {
			gameEnded (0);
			return;
		}


		// Hands control to the mode controller attached in Start; in tutorial mode both button
		// rows are disabled first.
		if (mainGame.gameType == "singlePlayer") {
			GameObject.Find ("PreLoader").GetComponent<SinglePlayerController> ().gameControllerActionTakenCallback ();
		}
		else if (mainGame.gameType == "multiPlayer") {
			GameObject.Find ("PreLoader").GetComponent<MultiPlayerController> ().gameControllerActionTakenCallback ();
		} 
		else if (mainGame.gameType == "onlinePlayer") {
			GameObject.Find ("PreLoader").GetComponent<OnlineGameController>().gameControllerActionTakenCallback ();
		} 		
		else if (mainGame.gameType == "howToPlay") {
			setStatusForButtons (false, false);
			GameObject.Find ("PreLoader").GetComponent<TutorialController> ().gameControllerActionTakenCallback ();
		} 

	}
	/**
	 * Reset Color Of Hints
	 */
	public void clearHintsFromGrid ()
	{
		// Only free cells are reset, so captured colours stay; null entries in gridCells are
		// skipped.
		foreach (GridElement cell in mainGame.gridCells) {
				if (cell != null && cell.getOwner() == 0) {
				
					cell.setGuiCellDefaultColor ();
			}
		}
	}

	/**
	 * Function that determines move result.
	 * After a player has made a move check if he owns three cells in a row
	 */
	public bool checkGameResult ()
	{
		// Looks for an owned cell, an owned neighbour at offset (tempRow, tempCol) and an owned
		// cell at twice that offset, for example (2,2), (3,3) and (4,4). Every owned cell is tried
		// as a starting end, so each line is found from at least one of its ends. Rows and columns
		// are bounded to 0..5.
		foreach (GridElement cell in mainGame.gridMatrix) {


			// fetch only current player elements
			if (cell.getOwner() != mainGame.currentPlayer) {
				continue;
			}

			int x = cell.getRow ();
			int y = cell.getColumn ();

			for (int tempRow = -1; tempRow <= 1; tempRow++) {
				if (x + tempRow < 0 || x + tempRow > 5) {
					continue;
				}
				for (int tempCol = -1; tempCol <= 1; tempCol++) {
					if (y + tempCol < 0 || y + tempCol > 5) {
						continue;
					}



					int xNew = x + tempRow;
					int yNew = y + tempCol;
					GridElement neighbor = mainGame.gridMatrix [xNew, yNew];
					if (neighbor.getOwner() == mainGame.currentPlayer) {
						if (tempRow != 0 || tempCol != 0) { // full win, if the next cell in the same direction has the same owner
							int xKiller = xNew + tempRow;
							int yKiller = yNew + tempCol;
							if (xKiller >= 0 && xKiller <= 5 && yKiller >= 0 && yKiller <= 5) {
								GridElement killerCell = mainGame.gridMatrix [xKiller, yKiller];
								if (killerCell.getOwner() == mainGame.currentPlayer) {
									// The animation runs as a coroutine, so this returns true at
									// once; gameEnded's popup appears after its own one-second
									// delay.
									StartCoroutine (animateWinnerCells (cell, neighbor, killerCell));
									return true;
								}
							}
						}


					}

				}
			}

		}

		return false;
	}

	/**
	 * Animation shown at the end of the game on the three winning cells
	 */
	private IEnumerator animateWinnerCells (GridElement cell, GridElement neighbor, GridElement killerCell)
	{
		// Staggers the three capture animations by 0.05 seconds each.
		yield return new WaitForSeconds (0.05f);
		cell.playCaptureAnimation ();
		yield return new WaitForSeconds (0.05f);
		neighbor.playCaptureAnimation ();
		yield return new WaitForSeconds (0.05f);
		killerCell.playCaptureAnimation ();
	}

	/**
	 * Reveal available moves for current player
	 */
	public void actionShowAvailableMoves ()
	{
		// A player with no hints left may still reopen a hint already paid for this turn;
		// otherwise the call does nothing. With count 1, for example, the first click in turn 5
		// drops the count to 0 and sets UsedAt to 5. A second click in turn 5 passes this check
		// and is not charged.
		if (players [mainGame.currentPlayer].hintCountAvailable == 0
		    && players [mainGame.currentPlayer].hintAvailableUsedAt != currentTurnNumber) {
			return;
		}

		if (players [mainGame.currentPlayer].hintAvailableUsedAt != currentTurnNumber) {
			players [mainGame.currentPlayer].hintCountAvailable--;
		}

		players [mainGame.currentPlayer].hintAvailableUsedAt = currentTurnNumber;
		if (buttonAvailableMoves != null) {
			buttonAvailableMoves.GetComponentInChildren<Text> ().text = languageHelper.getTranslatedString ("maingame_hint_available") + " x " + players [mainGame.currentPlayer].hintCountAvailable;
		}

		ActionButton[] actionButtons;
		if (mainGame.currentPlayer == 1) {
			actionButtons = mainGame.playerButtonsP1;
		} else {
			actionButtons = mainGame.playerButtonsP2;
		}

		// Colours each allowed multiplier button and, after the first move, the cell it would
		// capture. On the first move all nine buttons light up and no cell does.
		List<int> availableMultipliers = findAvailableMultipliers ();
		foreach (int availableMultiplier in availableMultipliers) {
			actionButtons [availableMultiplier - 1].setGuiButtonColor(colorAvailable, Color.white);
			if (mainGame.lastPlayerMove > 0) {
				mainGame.gridCells [availableMultiplier * mainGame.lastPlayerMove].setGuiCellColor (colorAvailable, Color.white);
			}
		}

	}

	/**
	 * Find moves that are available
	 */
	public List<int> findAvailableMultipliers ()
	{
		// Returns allowed multipliers in ascending order. With lastPlayerMove 0 all nine are
		// allowed; otherwise x is allowed when cell x * lastPlayerMove is unowned. An empty list
		// means the current player cannot move, which makeMove treats as a draw.
		List<int> availableMultipliers = new List<int> ();
		if (mainGame.lastPlayerMove > 0) {
			for (int x = 1; x <= 9; x++) {
					if (mainGame.gridCells [x * mainGame.lastPlayerMove].getOwner() == 0) {
					availableMultipliers.Add (x);
				}
			}
		} else {
			for (int x = 1; x <= 9; x++) {
				availableMultipliers.Add (x);
			}
		}

		return availableMultipliers;
	}


	/**
	 * Reveal moves that can be made by opponent and can lead to player capture
	 */
	public void actionShowFatalMoves ()
	{
		// Same charging rule as actionShowAvailableMoves, using hintCountDangerous and
		// hintDangerousUsedAt.
		if (players [mainGame.currentPlayer].hintCountDangerous == 0
		    && players [mainGame.currentPlayer].hintDangerousUsedAt != currentTurnNumber) {
			return;
		}

		if (players [mainGame.currentPlayer].hintDangerousUsedAt != currentTurnNumber) {
			players [mainGame.currentPlayer].hintCountDangerous--;
		}


		players [mainGame.currentPlayer].hintDangerousUsedAt = currentTurnNumber;
		buttonFatalMoves.GetComponentInChildren<Text> ().text = languageHelper.getTranslatedString ("maingame_hint_fatal") + " x " + players [mainGame.currentPlayer].hintCountDangerous;

		ActionButton[] actionButtons;
		if (mainGame.currentPlayer == 1) {
			actionButtons = mainGame.playerButtonsP1;
		} else {
			actionButtons = mainGame.playerButtonsP2;
		}
		// Fatal multipliers come from the opponent's open lines; only those the current player is
		// allowed to pick are coloured.
		List<int> fatalMoves = findFatalMoves (mainGame.currentPlayer == 1 ? 2 : 1);
		List<int> availableMultipliers = findAvailableMultipliers ();
		foreach (int dangerousMultiplier in fatalMoves) {
			if (availableMultipliers.IndexOf (dangerousMultiplier) >= 0) {
				actionButtons [dangerousMultiplier - 1].setGuiButtonColor(colorFatal, Color.white);
			}
		}
	}

	/**
	 * Let the master bot make the move for the current player
	 */
	public void actionMakeAutoMove ()
	{
		// Charged like the other hints, with a second use in the same turn free. The master bot
		// then chooses for the current player, and the choice goes through makeMove like any other
		// move.
		if (players [mainGame.currentPlayer].hintCountAutoMove == 0
		    && players [mainGame.currentPlayer].hintAutoMoveUsedAt != currentTurnNumber) {
			return;
		}
		if (players [mainGame.currentPlayer].hintAutoMoveUsedAt != currentTurnNumber) {
			players [mainGame.currentPlayer].hintCountAutoMove--;
		}
		players [mainGame.currentPlayer].hintAutoMoveUsedAt = currentTurnNumber;
		buttonAutoMove.GetComponentInChildren<Text> ().text = languageHelper.getTranslatedString ("maingame_hint_auto") + " x " + players [mainGame.currentPlayer].hintCountAutoMove;
		makeMove (decideAsBotLevel_Master ());
	}

	/**
	 * Find moves that are fatal for the player. Calculate them
	 */
	public List<int> findFatalMoves (int player)
	{
		// A multiplier m is fatal when, after the current player picks m, the given player could
		// answer with fatalCell / m (at most 9) and land on a fatal cell. m is skipped when
		// lastPlayerMove * m is that very cell, because picking m captures it. For example, with
		// fatal cell 12 and lastPlayerMove 3, the divisors 2, 3, 4 and 6 qualify; 4 is dropped
		// since 3 * 4 = 12, which leaves 2, 3 and 6.
		List<int> fatalMoves = new List<int> ();
		List<int> fatalCells = findFatalCells (player);

		for (int i = 0; i < fatalCells.Count; i++) {
			for (int tempMultiplier = 1; tempMultiplier <= 9; tempMultiplier++) {
				if (fatalCells [i] % tempMultiplier == 0 && fatalMoves.IndexOf (tempMultiplier) < 0
				    && (fatalCells [i] / tempMultiplier) <= 9 && mainGame.lastPlayerMove * tempMultiplier != fatalCells [i]) {
					fatalMoves.Add (tempMultiplier);
				}
			}
		}
		return fatalMoves;
	}

	/**
	 * Find free cells that would complete a row of three for the player
	 */
	public List<int> findFatalCells (int player)
	{
		// Collects the values of free cells that would give the player three in a line, each value
		// at most once; the list is empty when there are none. The first scan covers two owned
		// cells side by side and adds the free cell beyond the neighbour. The same pair is visited
		// again from the neighbour, so the free cell at the other end is found too. The second
		// scan covers two owned cells two apart with a free cell between them.
		List<int> fatalCells = new List<int> ();
		foreach (GridElement cell in mainGame.gridMatrix) {


				if ( cell.getOwner() != player) {
				continue;
			}
			int x = cell.getRow ();
			int y = cell.getColumn ();

			for (int tempRow = -1; tempRow <= 1; tempRow++) {
				if (x + tempRow < 0 || x + tempRow > 5) {
					continue;
				}
				for (int tempCol = -1; tempCol <= 1; tempCol++) {
					if (y + tempCol < 0 || y + tempCol > 5) {
						continue;
					}

					int xNew = x + tempRow;
					int yNew = y + tempCol;
					GridElement neighbor = mainGame.gridMatrix [xNew, yNew];

					if ( neighbor.getOwner () != player) {
						continue;
					}


					if (tempRow != 0 || tempCol != 0) {
						int xKiller = xNew + tempRow;
						int yKiller = yNew + tempCol;
						if (xKiller >= 0 && xKiller <= 5 && yKiller >= 0 && yKiller <= 5) {
							GridElement killerCell = mainGame.gridMatrix [xKiller, yKiller];
								if ( killerCell.getOwner () == 0 ) {
								int killerCellValue = killerCell.getValue ();
								if (fatalCells.IndexOf (killerCellValue) < 0) {
									fatalCells.Add (killerCellValue);
								}
							}
						}
					}
				}
			}

			// Offsets of -2, 0 and 2 on each axis reach the cell two steps away along a row,
			// column or diagonal. Halving the offset gives the middle cell, for example (2,2)
			// between (1,1) and (3,3).
			for (int tempRow = -2; tempRow <= 2; tempRow += 2) {
				if (x + tempRow < 0 || x + tempRow > 5) {
					continue;
				}
				for (int tempCol = -2; tempCol <= 2; tempCol += 2) {
					if (y + tempCol < 0 || y + tempCol > 5) {
						continue;
					}

					int xNew = x + tempRow;
					int yNew = y + tempCol;
					GridElement facingCell = mainGame.gridMatrix [xNew, yNew];

					if ( facingCell.getOwner () != player ) {
						continue;
					}

					if (tempRow != 0 || tempCol != 0) {
						int xMid = x + tempRow / 2;
						int yMid = y + tempCol / 2;
						if (xMid >= 0 && xMid <= 5 && yMid >= 0 && yMid <= 5) {
							GridElement midCell = mainGame.gridMatrix [xMid, yMid];
								if ( midCell.getOwner () == 0 ) {
								int midCellValue = midCell.getValue ();
								if (fatalCells.IndexOf (midCellValue) < 0) {
									fatalCells.Add (midCellValue);
								}
							}
						}
					}
				}
			}
		}

		return fatalCells;
	}

	// -- / ACTIONS
	// -- PLAYER GUI
	/**
	 * Set Status After Game Has Ended
	 * Set game status disabled and reveal panel with buttons on what to do next
	 */
	public void gameEnded (int winner)
	{
		// Disabling both rows also switches the hint buttons off through setStatusForButtons.
		gameStatus = false;
		setStatusForButtons (false, false);

		string gameMessage;
		// Branch order matters. A draw is checked first and counts as a loss. Single-player and
		// online results are told from player 1's side. Any nonzero result in the tutorial counts
		// as a win. The remaining cases, such as multiPlayer, announce red for player 2 and blue
		// otherwise.
		if (winner == 0) {
			gameLostCallback ();
			gameMessage = languageHelper.getTranslatedString ("game_ended_draw");
		} else if (winner == 1 && mainGame.gameType == "singlePlayer") {
			gameWonCallback ();
			gameMessage = languageHelper.getTranslatedString ("game_ended_you_won");
		} else if (winner == 2 && mainGame.gameType == "singlePlayer") {
			gameLostCallback ();
			gameMessage = languageHelper.getTranslatedString ("game_ended_you_lost");
		} else if (mainGame.gameType == "howToPlay") {
			gameWonCallback ();
			tutorialMessage.text = string.Empty;
			gameMessage = languageHelper.getTranslatedString ("tutorial_ended_you_won");
		} else if (winner == 1 && mainGame.gameType == "onlinePlayer") {
			gameWonCallback ();
			gameMessage = languageHelper.getTranslatedString ("game_ended_you_won");
		} else if (winner == 2 && mainGame.gameType == "onlinePlayer") {
			gameLostCallback ();
			gameMessage = languageHelper.getTranslatedString ("game_ended_you_lost");
		} else {
			audioSource.clip = audioWin;
			audioSource.Play ();
			gameMessage = (winner == 2 ? languageHelper.getTranslatedString ("game_ended_red_won") : languageHelper.getTranslatedString ("game_ended_blue_won"));
		}

		popupTitleMessage.text = gameMessage;
		// The end popup offers restart and menu; the menu button takes the place of the hidden
		// return-to-game button.
		buttonRestartGameConfirm.gameObject.SetActive (true);
		buttonReturnGame.gameObject.SetActive (false);
		buttonReturnMenu.gameObject.SetActive (true);
		buttonReturnMenu.transform.localPosition = buttonReturnGame.transform.localPosition;
		// The popup opens after a one-second delay, once the winner cells' animation has started.
		StartCoroutine (displayPopUp ());
	}

	public void gameLostCallback ()
	{
		audioSource.clip = audioLose;
		audioSource.Play ();

		// PlayerPrefs.GetInt returns 0 for a missing key, so the first recorded loss stores 1.
		int losesCount = PlayerPrefs.GetInt ("LosesCount");
		losesCount++;
		PlayerPrefs.SetInt ("LosesCount", losesCount);

		string botLevelLabel = string.Empty;
		// The level label is appended only when mainGame.isPlayerBot; any level outside 1..4 is
		// reported as Master, matching decideAsBot's default.
		switch (mainGame.botLevel) {
		case 1:
			botLevelLabel = "Easy";
			break;
		case 2:
			botLevelLabel = "Medium";
			break;
		case 3:
			botLevelLabel = "Hard";
			break;
		case 4:
			botLevelLabel = "Master";
			break;
		default:
			botLevelLabel = "Master";
			break;
		}


		string eventLabel = string.Empty;
		if (mainGame.isPlayerBot) {
			eventLabel = " " + botLevelLabel;
		}

		
		// The analytics label joins gameType, the result and, against a bot, the level, for
		// example "singlePlayer Game Lost Hard".
		GameObject.Find ("PreLoader").GetComponent<PreLoader> ().googleAnalytics.LogEvent ("Game Ended", "Game Lost", mainGame.gameType+" Game Lost" + eventLabel, 1);
		
		// From the second recorded loss on, an interstitial is attempted after one second.
		// LosesCount is reset only when DisplayInterstitial returns true, so an attempt that
		// returns false is retried at the next loss.
		if (losesCount >= 2) {
			StartCoroutine (DisplayAdCoroutine ());

		}
	}

	public void gameWonCallback ()
	{
		audioSource.clip = audioWin;
		audioSource.Play ();

		if (mainGame.gameType == "howToPlay") {
			
			// A tutorial win counts once; later tutorial wins play the sound and return before any
			// rank progress.
			if (PlayerPrefs.GetInt ("TutorialProgressEarned") == 1) {
				return;
			}


			PlayerPrefs.SetInt ("TutorialProgressEarned", 1);


			GameObject.Find ("PreLoader").GetComponent<PreLoader> ().googleAnalytics.LogEvent ("Achievement", "Demo Completed", "Demo Completed", 1);
		} else {

			string botLevelLabel = string.Empty;
			switch (mainGame.botLevel) {
			case 1:
				botLevelLabel = "Easy";
				break;
			case 2:
				botLevelLabel = "Medium";
				break;
			case 3:
				botLevelLabel = "Hard";
				break;
			case 4:
				botLevelLabel = "Master";
				break;
			default:
				botLevelLabel = "Master";
				break;
			}

			string eventLabel = string.Empty;
			if (mainGame.isPlayerBot) {
				eventLabel = " " + botLevelLabel;
			}
			GameObject.Find ("PreLoader").GetComponent<PreLoader> ().googleAnalytics.LogEvent ("Game Ended", "Game Won", mainGame.gameType+" Game Won" + eventLabel, 1);
		}


		// Progress per win shrinks as rank grows. Rank 1 adds 50, while rank 25 and any unlisted
		// rank add 3.9 before the bot factor; that includes 0 when UserRank was never stored.
		int userRank = PlayerPrefs.GetInt("UserRank");
		float userRankCoefficient = 0 ;
		switch (userRank) {
		case 1:
			userRankCoefficient = 50.00f;
			break;
		case 2:
			userRankCoefficient = 34.00f;
			break;
		case 3:
			userRankCoefficient = 25.00f;
			break;
		case 4:
			userRankCoefficient = 20.00f;
			break;
		case 5:
			userRankCoefficient = 17.00f;
			break;
		case 6:
			userRankCoefficient = 15.00f;
			break;
		case 7:
			userRankCoefficient = 13.00f;
			break;
		case 8:
			userRankCoefficient = 12.00f;
			break;
		case 9:
			userRankCoefficient = 10.00f;
			break;

		case 10:
			userRankCoefficient = 9.20f;
			break;
		case 11:
			userRankCoefficient = 8.50f;
			break;
		case 12:
			userRankCoefficient = 8.00f;
			break;
		case 13:
			userRankCoefficient = 7.20f;
			break;

		case 14:
			userRankCoefficient = 6.70f;
			break;
		case 15:
			userRankCoefficient = 6.30f;
			break;
		case 16:
			userRankCoefficient = 5.90f;
			break;
		case 17:
			userRankCoefficient = 5.60f;
			break;
		case 18:
			userRankCoefficient = 5.30f;
			break;

		case 19:
			userRankCoefficient = 5.00f;
			break;
		case 20:
			userRankCoefficient = 4.80f;
			break;
		case 21:
			userRankCoefficient = 4.60f;
			break;
		case 22:
			userRankCoefficient = 4.40f;
			break;
		case 23:
			userRankCoefficient = 4.20f;
			break;
		case 24:
			userRankCoefficient = 4.00f;
			break;

		case 25:
			userRankCoefficient = 3.90f;
			break;
		default:
			userRankCoefficient = 3.90f;
			break;
		}

		// Bot levels 2, 3 and 4 scale the gain by 1.4, 1.8 and 2.0; any other level keeps 1.0.
		float botCoefficient = 1.0f;
		if (mainGame.botLevel == 2) {
			botCoefficient = 1.4f;
		}
		if(mainGame.botLevel == 3) {
			botCoefficient = 1.8f;
		}
		if(mainGame.botLevel == 4) {
			botCoefficient = 2.0f;
		}

		float userRankProgress = PlayerPrefs.GetFloat ("UserRankProgress");
		// Rank 3 (25) against level 3 (1.8), for example, adds 45 per win: 45, 90, then 135
		// reaches 100. The rank becomes 4 and progress restarts at 0, dropping the 35 over. At
		// most one rank is gained per win.
		userRankProgress += (botCoefficient * userRankCoefficient);
		if (userRankProgress >= 100) {
			userRank++;
			PlayerPrefs.SetInt ("UserRank", userRank);
			PlayerPrefs.SetFloat ("UserRankProgress", 0);
			GameObject.Find ("PreLoader").GetComponent<PreLoader> ().googleAnalytics.LogEvent ("Achievement", "Level Completed", "New Level " + userRank, userRank);
		} else {
			PlayerPrefs.SetFloat ("UserRankProgress", userRankProgress);
		}
	}

	private IEnumerator displayPopUp ()
	{
		// The panel appears after one second.
		yield return new WaitForSeconds (1);
		panelGameEnded.SetActive (true);
	}
	private IEnumerator DisplayAdCoroutine ()
	{
		yield return new WaitForSeconds (1);
		if (GameObject.Find ("PreLoader").GetComponent<PreLoader> ().DisplayInterstitial ()) {
			PlayerPrefs.SetInt ("LosesCount", 0);
		}
	}

	// -- / PLAYER GUIs


	// -- BOT related -- //

	/**
	 * Find all cells owned by the given player
	 */
	public  List<GridElement> getCellsOwnedBy (int player)
	{

		// Scans gridMatrix in its enumeration order; the list is empty when the player owns
		// nothing.
		List<GridElement> cellsOwned = new List<GridElement> ();

		foreach (GridElement cell in mainGame.gridMatrix) {


			if (cell.getOwner () == player) {
				cellsOwned.Add (cell);
			}
		}

		return cellsOwned;
	}

	/**
	 * Additional wait time is required so it would feel like bot is making calculations and does something
	 */
	public void startBotCoroutine (float secondsToWait)
	{
		// Only the delay is handled here; botCoroutine then plays the move through botMakesMove
		// and makeMove.
		StartCoroutine (botCoroutine (secondsToWait));
	}

	/**
	 * Wait for execution, as it should take at least some time for bot to decide his move
	 */
	private IEnumerator botCoroutine (float secondsToWait)
	{
		yield return new WaitForSeconds (secondsToWait);
		botMakesMove ();
	}

	/**
	 * Pick the move according to the bot level
	 */
	public int decideAsBot ()
	{
		// Levels 1 to 3 have their own strategies; 4 and any other value use the master strategy.
		switch (mainGame.botLevel) {
		case 1:
			return decideAsBotLevel_1 ();
		case 2:
			return decideAsBotLevel_2 ();
		case 3:
			return decideAsBotLevel_3 ();
		case 4:
			return decideAsBotLevel_Master ();
		default:
			return decideAsBotLevel_Master ();
		}
	}

	/**
	 * Bot picks moves randomly from the available ones
	 */
	public int decideAsBotLevel_1 ()
	{
		// Picks uniformly among allowed multipliers; on the first move that means any of 1..9.
		List<int> availableMoves = findAvailableMultipliers ();
		return selectRandomAvailableMove (availableMoves);
	}

	/**
	 * Sometimes take a winning move if there is one
	 * Otherwise pick from moves the opponent can't use to win, preferring cells next to own cells
	 * If there is no such options pick random like bot level 1
	 */
	public int decideAsBotLevel_2 ()
	{
		// Priority: a random first move; then, on a coin flip, a winning move, since Range(0, 2)
		// yields 0 or 1. After that come safe moves that extend own lines, then any safe move,
		// then any allowed move.
		int bestMove = checkForFirstMove ();

		if (bestMove > 0) {
			return bestMove;
		}
		if (UnityEngine.Random.Range (0, 2) >= 1) {
			bestMove = checkForFinalMove ();
			if (bestMove > 0) {
				return bestMove;
			}
		}


		// A safe pick is an allowed multiplier that does not hand the opponent a winning reply,
		// according to findFatalMoves for the other player.
		List<int> fatalMultipliers = findFatalMoves (mainGame.currentPlayer == 1 ? 2 : 1);
		List<int> availableMultipliers = findAvailableMultipliers ();

		List<int> safePick = new List<int> ();
		foreach (int availableMultiplier in availableMultipliers) {
			if (fatalMultipliers.IndexOf (availableMultiplier) < 0) {
				safePick.Add (availableMultiplier);
			}
		}


		// With returnNeighboringCount 1, a cell with a single open line is preferred over one with
		// two.
		bestMove = checkCellsWithNeighbor (safePick, 1);
		if (bestMove > 0) {
			return bestMove;
		}
		if (safePick.Count > 0) {
			int randomSafeCell = UnityEngine.Random.Range (0, safePick.Count);
			return safePick [randomSafeCell];
		}

		// Reached only when every allowed move is fatal, so the bot then picks among losing moves
		// at random.
		return selectRandomAvailableMove (availableMultipliers);
	}

	/**
	 * Decide What Should Bot Level 3 Do
	 */
	public int decideAsBotLevel_3 ()
	{
		// Same steps as level 2, except the winning-move check always runs.
		int bestMove = checkForFirstMove ();

		if (bestMove > 0) {
			return bestMove;
		}

		bestMove = checkForFinalMove ();

		if (bestMove > 0) {
			return bestMove;
		}

		List<int> fatalMultipliers = findFatalMoves (mainGame.currentPlayer == 1 ? 2 : 1);
		List<int> availableMultipliers = findAvailableMultipliers ();

		List<int> safePick = new List<int> ();
		foreach (int availableMultiplier in availableMultipliers) {
			if (fatalMultipliers.IndexOf (availableMultiplier) < 0) {
				safePick.Add (availableMultiplier);
			}
		}


		bestMove = checkCellsWithNeighbor (safePick, 1);
		if (bestMove > 0) {
			return bestMove;
		}
		if (safePick.Count > 0) {
			int randomSafeCell = UnityEngine.Random.Range (0, safePick.Count);
			return safePick [randomSafeCell];
		}



		return selectRandomAvailableMove (availableMultipliers);
	}

	/**
	 * Decide what should MASTER bot do
	 */
	public int decideAsBotLevel_Master ()
	{
		// Master adds two steps to level 3. While it owns no cells, it takes the most central
		// reachable cell. Among safe moves, it prefers cells with two open lines.
		int bestMove = checkForFirstMove ();
		if (bestMove > 0) {
			return bestMove;
		}

		List<GridElement> botCells = getCellsOwnedBy (mainGame.currentPlayer);

		if (botCells.Count == 0) {
			// captureCellAtCenter divides by lastPlayerMove; checkForFirstMove above has already
			// returned when that is 0.
			return captureCellAtCenter ();
		}

		bestMove = checkForFinalMove ();

		if (bestMove > 0) {
			return bestMove;
		}

		List<int> fatalMultipliers = findFatalMoves (mainGame.currentPlayer == 1 ? 2 : 1);
		List<int> availableMultipliers = findAvailableMultipliers ();

		List<int> safePick = new List<int> ();
		foreach (int availableMultiplier in availableMultipliers) {
			if (fatalMultipliers.IndexOf (availableMultiplier) < 0) {
				safePick.Add (availableMultiplier);
			}
		}


		bestMove = checkCellsWithNeighbor (safePick, 2);
		if (bestMove > 0) {
			return bestMove;
		}
		if (safePick.Count > 0) {
			int randomSafeCell = UnityEngine.Random.Range (0, safePick.Count);
			return safePick [randomSafeCell];
		}

		return selectRandomAvailableMove (availableMultipliers);
	}

	/**
	 * Random move if no move has been made yet
	 */
	public int checkForFirstMove ()
	{
		if (mainGame.lastPlayerMove == 0) {
			// Random.Range with int bounds excludes the upper bound, so this yields 1..9.
			return UnityEngine.Random.Range (0, 9) + 1;
		}
		return 0;
	}

	/**
	 * Move that takes the free cell closest to the center of the board, used while bot owns no cells
	 */
	public int captureCellAtCenter ()
	{
		// Builds a spiral order of cell values. It takes the top row, drops it, then rotates the
		// rest a quarter turn counterclockwise so the former right column becomes the top row, and
		// repeats. For a 6 by 6 grid this walks the border clockwise and ends in the centre, so
		// reading the list backwards visits the centre first.
		GridElement[,] gridCells = mainGame.gridMatrix;
		List<int> priorityQueueOrder = new List<int> ();

		while (gridCells.Length > 0) {
			for (int x = 0; x < gridCells.GetLength (1); x++) { // take first row and copy it to priority queue list
				priorityQueueOrder.Add (gridCells [0, x].getValue ());
			}

			int rows = gridCells.GetLength (0);
			int cols = gridCells.GetLength (1);
			// The new array has cols rows and rows - 1 columns. When rows reaches 1 it has zero
			// columns, Length becomes 0 and the loop stops.
			GridElement[,] remainingGrid = new GridElement[cols, rows - 1];
			for (int j = 0; j < cols; j++) {
				for (int i = 0; i < rows - 1; i++) {
					remainingGrid [j, i] = gridCells [i + 1, cols - 1 - j];
					
				}
			}
			gridCells = remainingGrid;

		}
		// Returns the multiplier for the first free cell from the centre outwards that
		// lastPlayerMove can reach; a free cell 24 with lastPlayerMove 4, for example, gives 6.
		// Values that are not multiples of lastPlayerMove, or that need a multiplier above 9, are
		// skipped. 0 means no cell was found.
		for (int i = priorityQueueOrder.Count - 1; i >= 0; i--) {
			if (mainGame.gridCells [priorityQueueOrder [i]].getOwner() == 0 
			 && priorityQueueOrder [i] / mainGame.lastPlayerMove <= 9 
			 && priorityQueueOrder [i] % mainGame.lastPlayerMove == 0) {
				return priorityQueueOrder [i] / mainGame.lastPlayerMove;
			}
		}

		return 0;

	}

	/**
	 * Get a winning move if there is any
	 */
	public int checkForFinalMove ()
	{
		// Returns the multiplier that captures a free cell completing the current player's line,
		// in findFatalCells order; fatal cell 35 with lastPlayerMove 5, for example, gives 7.
		// Returns 0 when no such cell is reachable this turn. Requires lastPlayerMove above 0.
		List<int> fatalCells = findFatalCells (mainGame.currentPlayer);
		if (fatalCells.Count > 0) {
			for (int i = 0; i < fatalCells.Count; i++) {
				if (fatalCells [i] / mainGame.lastPlayerMove <= 9 
				 && fatalCells [i] % mainGame.lastPlayerMove == 0
				) {
					return fatalCells [i] / mainGame.lastPlayerMove;
				}
			}
		}

		return 0;
	}

	public int selectRandomAvailableMove (List<int> availableMoves)
	{

		// Uniform pick; the caller must pass a non-empty list.
		int randomInt = UnityEngine.Random.Range (0, availableMoves.Count);
		return availableMoves [randomInt];
	}

	/**
	 * Pick a safe move whose cell lines up with own cells, with two open lines preferred when returnNeighboringCount is 2
	 */
	public int checkCellsWithNeighbor (List<int> safeMoves, int returnNeighboringCount)
	{

		// Scores the cell each safe multiplier would capture by its open lines with own cells.
		// Each adjacent own cell adds a point if the cell beyond it is free, and another if the
		// cell on the candidate's opposite side is free. Each own cell two steps away with a free
		// cell between adds one point. Scores of 2 or more go to cellsWith2Neighbors and 1 goes to
		// cellsWith1Neighbors.
		List<int> cellsWith2Neighbors = new List<int> ();
		List<int> cellsWith1Neighbors = new List<int> ();
		foreach (int availableMultiplier in safeMoves) {
			// Requires lastPlayerMove above 0; every caller has already passed checkForFirstMove.
			int x = mainGame.gridCells [availableMultiplier * mainGame.lastPlayerMove].getRow ();
			int y = mainGame.gridCells [availableMultiplier * mainGame.lastPlayerMove].getColumn ();

			int availableNeighborCount = 0;
			for (int tempRow = -1; tempRow <= 1; tempRow++) {
				if (x + tempRow < 0 || x + tempRow > 5) {
					continue;
				}
				for (int tempCol = -1; tempCol <= 1; tempCol++) {
					if (y + tempCol < 0 || y + tempCol > 5) {
						continue;
					}

					int xNew = x + tempRow;
					int yNew = y + tempCol;
					GridElement neighbor = mainGame.gridMatrix [xNew, yNew];
					if (neighbor.getOwner () != mainGame.currentPlayer || (tempRow == 0 && tempCol == 0)) {
						continue;
					}

					int xKiller = xNew + tempRow;
					int yKiller = yNew + tempCol;
					if (xKiller >= 0 && xKiller <= 5 && yKiller >= 0 && yKiller <= 5) {
						neighbor = mainGame.gridMatrix [xKiller, yKiller];
						if (neighbor.getOwner() == 0) {
							availableNeighborCount++;
						}
					}
					int xSafeNeighbor = x - tempRow;
					int ySafeNeighbor = y - tempCol;
					if (xSafeNeighbor >= 0 && xSafeNeighbor <= 5 && ySafeNeighbor >= 0 && ySafeNeighbor <= 5) {
						neighbor = mainGame.gridMatrix [xSafeNeighbor, ySafeNeighbor];
						if (neighbor.getOwner() == 0) {
							availableNeighborCount++;
						}
					}
				}
			}

			for (int tempRow = -2; tempRow <= 2; tempRow += 2) {
				if (x + tempRow < 0 || x + tempRow > 5) {
					continue;
				}
				for (int tempCol = -2; tempCol <= 2; tempCol += 2) {
					if (y + tempCol < 0 || y + tempCol > 5) {
						continue;
					}

					int xNew = x + tempRow;
					int yNew = y + tempCol;
					GridElement neighbor = mainGame.gridMatrix [xNew, yNew];
					if (neighbor.getOwner () != mainGame.currentPlayer || (tempRow == 0 && tempCol == 0)) {
						continue;
					}
					// Only nonzero axes are halved, so a line two columns away keeps the
					// candidate's row; candidate (2,1) and own cell (2,3), for example, check the
					// middle (2,2).
					if (tempRow != 0) {
						xNew = x + tempRow / 2;
					}
					if (tempCol != 0) {
						yNew = y + tempCol / 2;
					}
					neighbor = mainGame.gridMatrix [xNew, yNew];
					if (neighbor.getOwner() != 0) {
						continue;
					}

					availableNeighborCount++;
				}
			}

			if (availableNeighborCount > 1) {
				cellsWith2Neighbors.Add (availableMultiplier);
			} else if (availableNeighborCount > 0) {
				cellsWith1Neighbors.Add (availableMultiplier);
			}
		}

		// has 2 neighbors - selected as best available option		
		if (cellsWith2Neighbors.Count > 0 && returnNeighboringCount == 2) {
			// Within a list the first entry in safeMoves order wins, so lower multipliers come
			// first.
			return cellsWith2Neighbors [0];
		}
		// has 1 neighbor
		if (cellsWith1Neighbors.Count > 0) {
			return cellsWith1Neighbors [0];
		}

		if (cellsWith2Neighbors.Count > 0) {
			return cellsWith2Neighbors [0];
		}

		// 0 tells the caller that no lined-up safe move exists.
		return 0;
	}

	public void botMakesMove ()
	{
		// The bot plays for mainGame.currentPlayer, whichever player that is.
		makeMove (decideAsBot ());
	}

	// -- / BOT related -- //

	/**
	 * On back key pressed (or esc) go to menu
	 */
	public void actionGoToMenu ()
	{
		// Loads the menu scene directly; this scene's state is discarded.
		SceneManager.LoadScene ("MainMenu");
	}

	public void actionShowGoBackMenu ()
	{
		// Reuses the end popup as a confirmation: restart is hidden, and the menu button moves
		// into its place next to return-to-game.
		panelGameEnded.SetActive (true);
		popupTitleMessage.text = languageHelper.getTranslatedString ("popup_return_menu_confirmation");
		buttonRestartGameConfirm.gameObject.SetActive (false);
		buttonReturnGame.gameObject.SetActive (true);
		buttonReturnMenu.gameObject.SetActive (true);
		buttonReturnMenu.transform.localPosition = buttonRestartGameConfirm.transform.localPosition;

	}

	public void actionShowRestartPopup ()
	{
		// Shows restart and return-to-game, and hides the menu button while still moving it to the
		// return-to-game position.
		panelGameEnded.SetActive (true);
		popupTitleMessage.text = languageHelper.getTranslatedString ("popup_restart_confirmation");
		buttonRestartGameConfirm.gameObject.SetActive (true);
		buttonReturnGame.gameObject.SetActive (true);
		buttonReturnMenu.gameObject.SetActive (false);
		buttonReturnMenu.transform.localPosition = buttonReturnGame.transform.localPosition;
	}

	public void actionRestartGame ()
	{
		// Reloading the active scene restarts the game through Awake and Start.
		SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
	}

	public void actionReturnGame ()
	{
		panelGameEnded.SetActive (false);
	}
		
	/**
	 * Clicked on change screen rotation
	 */
	public void actionSwitchScreenRotation ()
	{
		// Toggles the stored ScreenRotation between 0 and 1; a missing key counts as 0, so the
		// first click stores 1. The button's second child is shown only when the new value is 0.
		int playerPrefScreenRotation = PlayerPrefs.GetInt ("ScreenRotation");

		int switchScreenRotationValue = playerPrefScreenRotation == 1 ? 0 : 1;
		PlayerPrefs.SetInt ("ScreenRotation", switchScreenRotationValue);
		mainGame.playerPrefScreenRotation = switchScreenRotationValue;

		buttonScreenRotation.transform.GetChild (1).gameObject.SetActive (switchScreenRotationValue == 1 ? false : true);

		// During player 2's turn the board elements are flipped at once; rotateGameObjects turns
		// them by 180 degrees, so two calls cancel out.
		if (mainGame.currentPlayer == 2) {
			rotateGameObjects ();
		} 
	}

	/**
	 * Rotate cell texts, action buttons and hint buttons
	 */
	public void rotateGameObjects ()
	{
		
		// Each call adds 180 degrees about the z axis to every cell label, to both button rows and
		// to each hint button that exists.
		int rotation = 180;
		foreach (GridElement cell in mainGame.gridMatrix) {
			cell.getGridGameObject().transform.FindChild ("Text").transform.Rotate (0, 0, rotation);
		}
		actionButtonsGroupP1.transform.Rotate (0, 0, rotation);
		actionButtonsGroupP2.transform.Rotate (0, 0, rotation);

		if (buttonAvailableMoves != null) {
			buttonAvailableMoves.transform.Rotate (0, 0, rotation);
		}
		if (buttonFatalMoves != null) {
			buttonFatalMoves.transform.Rotate (0, 0, rotation);
		}
		if (buttonAutoMove != null) {
			buttonAutoMove.transform.Rotate (0, 0, rotation);
		}
	}

	public void selectGameLevel (int level)
	{
		mainGame.botLevel = level;
	}
}
