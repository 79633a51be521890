/*
 * Shows a continue dialog with a countdown after a crash; when the countdown runs out or the
 * player skips, GamePlayGUI shows the game-over dialog. Continuing costs stored coins or a
 * finished rewarded video. Both paths move the player 75 units back on z, restart the game and
 * play the Run animation. Each continue raises pressDiamondButton for 0.5 s, which
 * StopClearingObstacles resets through Invoke.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public class SaveMe : MonoBehaviour {

	public static SaveMe instance;
	public GameObject gameOverScreenPrefab;
	public GameObject saveMeDia;
	public float endTime ;
	public int showTime;
	public TextMesh showTimeText;
	int lifeGivenCount;
	public TextMesh showDiamond;
	int diamondToCut = 50;
	public GameObject insufficientCash;
	public GameObject player;
	public bool pressDiamondButton;
	public bool pressVideoButton;

	bool showSaveMeBoolean = true;
	public GameObject EndScene;

	public bool diamondBtnPressed;
	float countdownLength;
	public void Awake(){
		diamondBtnPressed = false;
		instance = this;
		// The inspector's endTime is kept as the full length, because Update counts endTime down.
		countdownLength = endTime;
	}
	// Each crash that opens the dialog starts a full countdown.
	void OnEnable(){
		endTime = countdownLength;
		showSaveMeBoolean = true;
	}
	void Start () {
		// Start runs after Awake and the first OnEnable, so the dialog begins hidden with its
		// length already saved.
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {

		endTime -= Time.deltaTime;
		showTime = (int)endTime;
		showTimeText.text = showTime.ToString();
		showDiamond.text = diamondToCut.ToString();

		// The int cast truncates, so this fires once endTime drops below 1: an endTime of 0.7
		// shows 0. The flag keeps it from firing on every later frame until OnEnable clears it.
		if(showTime <= 0 && showSaveMeBoolean){
			showTime = 0;
			showSaveMeBoolean = false;
			saveMeDia.SetActive(false);
			GamePlayGUI.instance.ShowGameOverDialogue();
		}
	}

	void VideoButton ()
	{
		pressVideoButton = true;
	}

	void DiamondButton(){
		// At most four coin continues pass, for lifeGivenCount 0 through 3, and the cost doubles
		// each time: 50, 100, 200, 400.
		if(PlayerPrefs.GetInt("coins")>=diamondToCut && lifeGivenCount<=3){
			SoundFxManager.instance.gameMusic.Play ();
			player.transform.position=player.transform.position-new Vector3(0,0,75);
			lifeGivenCount ++;
			saveMeDia.SetActive(false);
			GameManager.instance.StartGame();
			for(int i=0;i<PlayerScript.instance.playerFBX.Length; i++)
				PlayerScript.instance.playerFBX[i].GetComponent<Animator>().Play("Run");
			PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins")-diamondToCut);
			// The price comes off both the stored coins and the run's coinsCollected counter.
			GamePlayGUI.instance.coinsCollected -= diamondToCut;
			SoundFxManager.instance.gameMusic.Play ();
			pressDiamondButton = true;
			diamondToCut = diamondToCut*2;
			EndScene.SetActive(false);

			diamondBtnPressed = true;
			Invoke("StopClearingObstacles", 0.5f);
		}
		else{
			saveMeDia.SetActive(false);
			insufficientCash.SetActive(true);
		}
	}

	// After a continue the obstacles near the camera have had their time to go; later ones stay.
	void StopClearingObstacles(){
		if(diamondBtnPressed){
			pressDiamondButton = false;
			diamondBtnPressed = false;
		}
	}

	void SkipButton(){
		saveMeDia.SetActive(false);
		GamePlayGUI.instance.ShowGameOverDialogue();

	}

	void OkButton(){
		insufficientCash.SetActive(false);
		GamePlayGUI.instance.ShowGameOverDialogue();
	}

	public void ShowRewardedAd ()
	{
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
			// Run animations start as soon as the video opens, before its result is known.
			for(int i=0;i<PlayerScript.instance.playerFBX.Length; i++)
				PlayerScript.instance.playerFBX[i].GetComponent<Animator>().Play("Run");
		} 
		else {
			GamePlayGUI.instance.noInternetnoCoins.SetActive(true);
		}
	}

	private void HandleShowResult (ShowResult result)
	{
		Debug.Log("save me dialogue watch video button");
		switch (result) {
		// A finished video continues like the coin path, but it charges nothing, does not count
		// toward lifeGivenCount and leaves the price unchanged.
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			GameManager.instance.StartGame();
			for(int i=0;i<PlayerScript.instance.playerFBX.Length; i++)
				PlayerScript.instance.playerFBX[i].GetComponent<Animator>().Play("Run");
			SoundFxManager.instance.gameMusic.Play ();
			player.transform.position=player.transform.position-new Vector3(0,0,75);
			saveMeDia.SetActive(false);
			pressDiamondButton = true;
			EndScene.SetActive(false);
			diamondBtnPressed = true;
			Invoke("StopClearingObstacles", 0.5f);
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			saveMeDia.SetActive(false);
			GamePlayGUI.instance.ShowGameOverDialogue();
			break;
		case ShowResult.Failed:
			saveMeDia.SetActive(false);
			GamePlayGUI.instance.ShowGameOverDialogue();
			break;
		}
	}

	IEnumerator ShowUnityAdWhenReady ()
	{
		// Polls every half second until the default placement is ready, then shows it.
		while (!Advertisement.IsReady()) {
			yield return new WaitForSeconds(0.5f);
		}
		Advertisement.Show();
	}

}
