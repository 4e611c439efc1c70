using UnityEngine;

/// <summary>
/// A game online: the person is player 1, the opponent's picks come in through the game server as player 2's.
/// </summary>
public class OnlineGameController : MonoBehaviour {
	private MainGame mainGame;

	void Start () {
		mainGame = GetComponent<MainGame> ();
		GameServer.join (opponentMoveReceived);
		GameController.getInstance ().setStatusForButtons (true, false);
	}

	/**
	 * Send the person's pick and lock both rows; after the opponent's pick, open player 1's row
	 */
	public void gameControllerActionTakenCallback () {
		if (mainGame.currentPlayer == 2) {
			GameServer.sendMove (mainGame.lastPlayerMove);
			GameController.getInstance ().setStatusForButtons (false, false);
		} else {
			GameController.getInstance ().setStatusForButtons (true, false);
		}
	}

	/**
	 * The opponent's pick is played as player 2's move, while this online game waits for it
	 */
	private void opponentMoveReceived (int move) {
		if (GameController.getInstance () == null || mainGame.gameType != "onlinePlayer" || mainGame.currentPlayer != 2) {
			return;
		}
		GameController.getInstance ().makeMove (move);
	}
}
