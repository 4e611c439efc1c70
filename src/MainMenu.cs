using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The main menu: its buttons start a game of each type.
/// </summary>
public class MainMenu : MonoBehaviour {
	public GameObject panelOnlineUsersCounter;

	void Start () {
		GameObject.Find ("PreLoader").GetComponent<PreLoader> ().DisplayBanner ();
	}

	/**
	 * Start a game of the given type: "singlePlayer", "multiPlayer", "onlinePlayer" or "howToPlay"
	 */
	public void startGame (string gameType) {
		MainGame mainGame = GameObject.Find ("PreLoader").GetComponent<MainGame> ();
		mainGame.gameType = gameType;
		mainGame.isPlayerBot = gameType == "singlePlayer";
		SceneManager.LoadScene ("MainGame");
	}
}
