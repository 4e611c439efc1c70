using UnityEngine;

/// <summary>
/// A game against the bot: the person is player 1, the bot answers as player 2.
/// </summary>
public class SinglePlayerController : MonoBehaviour {
	private MainGame mainGame;

	void Start () {
		mainGame = GetComponent<MainGame> ();
		GameController.getInstance ().setStatusForButtons (true, false);
	}

	/**
	 * After the person's move the rows lock and the bot answers; after the bot's, player 1 moves
	 */
	public void gameControllerActionTakenCallback () {
		if (mainGame.currentPlayer == 2) {
			GameController.getInstance ().setStatusForButtons (false, false);
			GameController.getInstance ().startBotCoroutine (1f);
		} else {
			GameController.getInstance ().setStatusForButtons (true, false);
		}
	}
}
