/*
 * Counts the run's distance, coins and play time while the game is playing, and starts the music
 * and run animation when a run begins. It also handles pause, restart and main menu, and hands the
 * end of a run to SaveMe by storing the results in PlayerPrefs and showing its dialog. The pause
 * screen and the game over popup are fresh copies of templates.
 */
using UnityEngine;

public class GamePlayGUI : MonoBehaviour {

	public static GamePlayGUI instance;
	public GameObject noInternetnoCoins;
	public GameObject pauseScreenPrefab;

	// The distance run and the run's coins.
	internal int score;
	internal int coinsCollected;
	// Seconds played, kept across reloads through PlayerPrefs "ADTimer".
	internal float AdTimer;

	void Awake()
	{
		instance = this;
		AdTimer = PlayerPrefs.GetFloat ("ADTimer");
	}

	void Update()
	{
		// Outside play nothing is counted, so paused or game-over time adds neither to the ad
		// timer nor to the score.
		if (Game.gameState != Game.GameState.Playing)
			return;
		AdTimer += Time.deltaTime;
		// Score is the furthest whole z reached and is never lowered: at z 37.8 it becomes 37 only
		// if the old score is smaller.
		score = Mathf.Max (score, (int)PlayerScript.instance.transform.position.z);
	}

	internal void OnGameStart()
	{
		SoundFxManager.instance.gameMusic.Play ();
		PlayerAnimationController.instance.PlayRunAnimation ();
	}

	// Invoked by name from GameManager.GameIsOver.
	void ShowGameOverPopup()
	{
		PlayerPrefs.SetInt ("distance", score);
		PlayerPrefs.SetInt ("coins", coinsCollected);
		SaveMe.instance.gameObject.SetActive (true);
		SaveMe.instance.EndScene.SetActive (true);
	}

	internal void ShowGameOverDialogue()
	{
		Instantiate (SaveMe.instance.gameOverScreenPrefab, Vector3.zero, Quaternion.identity);
	}

	void PauseButtonClicked()
	{
		if (Game.gameState != Game.GameState.Playing)
			return;
		Game.gameState = Game.GameState.Paused;
		for (int i = 0; i < GameManager.instance.playingObjects.Length; i++)
			GameManager.instance.playingObjects [i].SetActive (false);
		// Each pause makes a fresh copy of the pause template; the playing objects have already
		// been turned off.
		GameObject pauseScreen = (GameObject)Instantiate (pauseScreenPrefab, Vector3.zero, Quaternion.identity);
		pauseScreen.GetComponent<PauseScreenScript> ().BringItForward ();
	}

	void RestartButtonClicked()
	{
		Application.LoadLevel (Application.loadedLevel);
	}

	void MainMenuButtonClicked()
	{
		Application.LoadLevel (0);
	}
}
