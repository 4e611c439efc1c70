using System.Collections;
using UnityEngine;

/// <summary>
/// The tutorial: player 1 learns by playing against the level 1 bot, with a message for each step.
/// </summary>
public class TutorialController : MonoBehaviour {
	private MainGame mainGame;
	private LanguageHelper languageHelper;
	private int playerTurns;

	void Start () {
		mainGame = GetComponent<MainGame> ();
		languageHelper = GetComponent<LanguageHelper> ();
		showMessage ("tutorial_first_pick");
		GameController.getInstance ().setStatusForButtons (true, false);
	}

	/**
	 * After the person's move the bot answers; then the next step's message shows and player 1 moves
	 */
	public void gameControllerActionTakenCallback () {
		if (mainGame.currentPlayer == 2) {
			showMessage ("tutorial_opponent_turn");
			// Run on GameController, so that the answer is dropped when its scene is left.
			GameController.getInstance ().StartCoroutine (botAnswers ());
		} else {
			playerTurns++;
			showMessage (playerTurns == 1 ? "tutorial_claim_cell" : "tutorial_three_in_row");
			GameController.getInstance ().setStatusForButtons (true, false);
		}
	}

	private IEnumerator botAnswers () {
		yield return new WaitForSeconds (1f);
		GameController.getInstance ().makeMove (GameController.getInstance ().decideAsBotLevel_1 ());
	}

	private void showMessage (string key) {
		GameController.getInstance ().tutorialMessage.text = languageHelper.getTranslatedString (key);
	}
}
