/*
 * Holds tuning values for the run and moves the shared Game.gameState between Start, Playing and
 * GameOver. StartGame and the game-over path each return early if their state is already set, so
 * each acts once per change. Game over stops the music, keeps the higher of the run's score and
 * the best score, saves settings and asks GamePlayGUI to show its popup 0.2 s later.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

    public static GameManager instance;

    public Vector4 platformCurveAmount;
    public float[] lanePositions;
    public int numberOfUpperCoins;
    public bool gameoverboolean;
    // The player and the in-game buttons, hidden while paused.
    public GameObject[] playingObjects;

    public int powerDuration = 7;
    public float jumpHeight = 40f;
    public float gravity = 120f;
    public float jetPackHeight = 30f;
    public float playerStartSpeed = 50;
    public float speedBoostDueToJetPack = 2;
    public float playerLeftRightSpeed = 30;
    public float gapBetweenCoins = 6;
    
    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start () {
        Game.gameState = Game.GameState.Start;
    }

	internal void StartGame ()
	{
		if (Game.gameState == Game.GameState.Playing)
			return;

		Game.gameState = Game.GameState.Playing;
        GamePlayGUI.instance.OnGameStart();
	}

	internal void GameIsOver()
	{
        // Set before the guard, so it is true after every call, even repeated ones.
        gameoverboolean = true;
		if (Game.gameState == Game.GameState.GameOver)
			return;
        SoundFxManager.instance.gameMusic.Stop();
        SoundFxManager.instance.gameOverSound.Play();
        Game.gameState = Game.GameState.GameOver;
        Game.bestScore = Mathf.Max(GamePlayGUI.instance.score, Game.bestScore);
        Game.SaveGameSettings();
        GamePlayGUI.instance.Invoke("ShowGameOverPopup",0.2f);

	}

	void ShowAllPlayingObjects()
	{
		for (int i = 0; i < playingObjects.Length; i++)
			playingObjects [i].SetActive (true);
	}
}
