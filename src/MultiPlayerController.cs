using UnityEngine;

/// <summary>
/// Two people on one device: the row of the player to move is open, the other locked.
/// </summary>
public class MultiPlayerController : MonoBehaviour {
	private MainGame mainGame;

	void Start () {
		mainGame = GetComponent<MainGame> ();
		GameController.getInstance ().setStatusForButtons (true, false);
	}

	/**
	 * Open the next player's row; with screen rotation on, turn the texts and rows to them
	 */
	public void gameControllerActionTakenCallback () {
		GameController.getInstance ().setStatusForButtons (mainGame.currentPlayer == 1, mainGame.currentPlayer == 2);
		if (mainGame.playerPrefScreenRotation == 1) {
			GameController.getInstance ().rotateGameObjects ();
		}
	}
}
