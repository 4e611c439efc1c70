using UnityEngine;

/// <summary>
/// The state of the game in play, kept on "PreLoader" across scenes.
/// </summary>
public class MainGame : MonoBehaviour {
	public string gameType;
	public int currentPlayer;
	public int lastPlayerMove;
	public int botLevel;
	public bool isPlayerBot;
	public int playerPrefScreenRotation;

	public ActionButton[] playerButtonsP1 = new ActionButton[9];
	public ActionButton[] playerButtonsP2 = new ActionButton[9];

	/// <summary>
	/// The 36 cells in board order; gridMatrix holds them by row and column, gridCells by value.
	/// </summary>
	public GridElement[] gridElements;
	public GridElement[,] gridMatrix;
	public GridElement[] gridCells;

	/**
	 * Start a new game: player 1 to move, no last pick, every cell free
	 */
	public void initVariables () {
		currentPlayer = 1;
		lastPlayerMove = 0;
		playerPrefScreenRotation = PlayerPrefs.GetInt ("ScreenRotation");

		gridElements = new GridElement[36];
		gridMatrix = new GridElement[6, 6];
		gridCells = new GridElement[82];
		int index = 0;
		// The distinct products of 1–9 × 1–9, in ascending order, fill the board row by row.
		for (int value = 1; value <= 81; value++) {
			if (!isProduct (value)) {
				continue;
			}
			GridElement cell = new GridElement (value, index / 6, index % 6);
			gridElements [index] = cell;
			gridMatrix [index / 6, index % 6] = cell;
			gridCells [value] = cell;
			index++;
		}
	}

	private bool isProduct (int value) {
		for (int x = 1; x <= 9; x++) {
			if (value % x == 0 && value / x <= 9) {
				return true;
			}
		}
		return false;
	}
}
