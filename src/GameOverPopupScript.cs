/*
 * Runs the end-of-run popup. It places itself at (-50, 0, -1), adds to a running total in
 * PlayerPrefs, and animates the distance and coin counters up to the run's values. Update triggers
 * both counters every frame: distance steps every 0.1 s and coins rise by one every 0.5 s. The
 * buttons bank the run's coins into TotalCoins and reload a scene; a finished rewarded video
 * doubles the coins first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using System;

public class GameOverPopupScript : MonoBehaviour {

	public static GameOverPopupScript instance;
	Vector3 displayPosition;
	public TextMesh distanceText ,Scoretext ,AllSumtext;
	int myDistance , myScore;
	// Set while a counter's coroutine waits, so Update starts one step at a time.
	bool distanceCounting, scoreCounting;
	public GameObject doubleCoinAddedDia;
	public AudioSource scorecounter;

	void Awake(){
		instance = this;
	}

	// Use this for initialization
	void Start () {
		displayPosition = new Vector3 (-50,0,-1);
		transform.position = displayPosition;

		// Start runs once per popup, so each shown popup adds its stored distance, its coins and 2
		// to AllSumScore: 100 distance and 20 coins add 122.
		PlayerPrefs.SetInt ("AllSumScore", PlayerPrefs.GetInt ("AllSumScore") + PlayerPrefs.GetInt ("distance") + PlayerPrefs.GetInt ("coins") + 2);
		AllSumtext.text = PlayerPrefs.GetInt ("AllSumScore").ToString ();
	}
	
	// Update is called once per frame
	void Update () {
		DistanceCounter ();
		ScoreCounter ();
	}

	void RestartButtonClicked ()
	{
		PlayerPrefs.SetInt ("TotalCoins",PlayerPrefs.GetInt("TotalCoins")+PlayerPrefs.GetInt("coins"));
		// AdTimer is written to PlayerPrefs before the scene reloads.
		PlayerPrefs.SetFloat("ADTimer",GamePlayGUI.instance.AdTimer);
		Application.LoadLevel (Application.loadedLevel);
    }

	void MainMenuButtonClicked ()
	{
		PlayerPrefs.SetInt ("TotalCoins",PlayerPrefs.GetInt("TotalCoins")+PlayerPrefs.GetInt("coins"));
		PlayerPrefs.SetFloat("ADTimer",GamePlayGUI.instance.AdTimer);
		Application.LoadLevel (0);
    }

	void doubleCoins(){
		Debug.Log ("Double COins button...");
		// Unity defers destruction until after the current frame, so the saving and reload below
		// still run.
		Destroy (gameObject);

		// Doubling happens before banking, so TotalCoins gains the doubled amount: 30 coins become
		// 60 and TotalCoins rises by 60.
		PlayerPrefs.SetInt ("coins", PlayerPrefs.GetInt ("coins") *2);
		PlayerPrefs.SetInt ("TotalCoins",PlayerPrefs.GetInt("TotalCoins") + PlayerPrefs.GetInt ("coins"));
		Application.LoadLevel (Application.loadedLevel);
	}

	public void DistanceCounter(){
		if (!distanceCounting) {
			distanceCounting = true;
			StartCoroutine (DistanceCounterDelay ());
		}
	}

	public void ScoreCounter(){
		if (!scoreCounting) {
			scoreCounting = true;
			StartCoroutine (ScoreCounterDelay ());
		}
	}

	public IEnumerator DistanceCounterDelay(){
		yield return new WaitForSeconds (.1f);
		if (myDistance < GamePlayGUI.instance.score) {
			// Steps of 5, the last one ending on the real score: 12 shows 5, 10, 12.
			myDistance = Mathf.Min (myDistance + 5, GamePlayGUI.instance.score);
			scorecounter.Play ();
			distanceText.text = myDistance.ToString ();
		}
		else{
			// Stops the tick once the shown distance has reached the score.
			scorecounter.Stop ();
		}
		distanceCounting = false;

	}

	public IEnumerator ScoreCounterDelay(){
		yield return new WaitForSeconds (.5f);
		if (myScore < PlayerPrefs.GetInt ("coins")) {
			myScore ++;
			Scoretext.text = myScore.ToString ();
		}
		scoreCounting = false;
		
	}

	public void ShowAd(){
		Debug.Log ("gameover ad button ad here...");
		AdsTest._ShowAdmobIntertitial ();
	}

	public void DoubleCoinAddedOkButton(){
		Application.LoadLevel (Application.loadedLevel);
	}

	public void ShowRewardedAd ()
	{
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
		} 
		else {
			GamePlayGUI.instance.noInternetnoCoins.SetActive (true);
		}
	}

	private void HandleShowResult (ShowResult result)
	{
		switch (result) {
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			Debug.Log ("Double COins button...");
			Destroy (gameObject);
			PlayerPrefs.SetInt ("coins", PlayerPrefs.GetInt ("coins") *2);
			PlayerPrefs.SetInt ("TotalCoins",PlayerPrefs.GetInt("TotalCoins") + PlayerPrefs.GetInt ("coins"));
			doubleCoinAddedDia.SetActive (true);
			break;
		// Skipped or failed videos reload without doubling. After the Finished branch, the OK
		// button reloads without adding anything more to TotalCoins.
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			Application.LoadLevel(Application.loadedLevel);
			break;
		case ShowResult.Failed:
			Application.LoadLevel(Application.loadedLevel);
			break;
		}
	}

}
