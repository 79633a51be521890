/*
 * Turns the jetpack and magnet power-ups on and off. It flips the shared PlayerScript flags, plays
 * animations and shows or hides the power-up objects, and ends each power-up with a timed Invoke.
 * Each disable clears PowerUpGenerator's isPowerOnScreen, which lets the next power-up appear.
 */
using UnityEngine;

public class PlayerPowerManager : MonoBehaviour {

	public static PlayerPowerManager instance;


	internal bool isMagnetEnabled, isJetpackEnabled, isJetPackJustTurnedOff;


	void Awake()
	{
		instance = this;
	}

	void Start ()
	{
	
	}

	void resetRunAnim(){
		PlayerAnimationController.instance.PlayRunAnimation();

	}

	internal void EnableJetPack()
	{

		// Stops any pending run animation call, which would otherwise replace Flying before the
		// jetpack ends.
		PlayerAnimationController.instance.CancelInvoke("PlayRunAnimation");

		PlayerScript.instance.hasJumpedFromGround = true;
		PlayerScript.instance.playerFBX [0].GetComponent<Animator> ().Play ("Flying");

		PlayerScript.instance.speedBoostDueToJetPack = GameManager.instance.speedBoostDueToJetPack;

		for (int i = 0; i < PlayerScript.instance.jetPackObject.Length; i++)
		{
			PlayerScript.instance.jetPackObject [i].SetActive (true); 
		}
		
		PlayerScript.instance.isJetPackActive = 1;

		isJetpackEnabled = true;
		// Picking up a second jetpack before the first ends restarts the 6 s timer instead of
		// queuing a second disable.
		CancelInvoke ("DisableJetPack");
		Invoke ("DisableJetPack", 6f);
		StartCoroutine (UpperCoinsScript.instance.CreateJetpackCoins ());
	}

	internal void DisableJetPack()
	{
		PlayerScript.instance.playerFBX [0].GetComponent<Animator> ().Play ("Jump");
		PlayerScript.instance.speedBoostDueToJetPack = 1f;

		PowerUpGenerator.instance.isPowerOnScreen = false;

		// Nothing here clears this flag again.
		isJetPackJustTurnedOff = true;

		isJetpackEnabled = false;
		PlayerScript.instance.isJetPackActive = 0;

		for (int i = 0; i < PlayerScript.instance.jetPackObject.Length; i++)
		{
			PlayerScript.instance.jetPackObject [i].SetActive (false);
		}
	}

	internal void EnableMagnet()
	{

		PlayerScript.instance.playerFBX[0].GetComponent<Animator> ().Play("RunMagnet");
		for (int i = 0; i < PlayerScript.instance.magnetObject.Length; i++)
		{
			PlayerScript.instance.magnetObject [i].SetActive (true); 
		}

		isMagnetEnabled = true;
		// The old timer is cancelled so that a second pickup starts a new countdown.
		CancelInvoke ("DisableMagnet");

		// The stored magnet upgrade level picks the duration: powerDuration (7 s) by default, then
		// 9, 11, 13, 15 and 18 s for levels 1 to 5.
		if (PlayerPrefs.GetInt ("doubleMagnettime") == 1) {
			Invoke ("DisableMagnet", 9f);
		} else if (PlayerPrefs.GetInt ("doubleMagnettime") == 2) {
			Invoke ("DisableMagnet", 11f);
		} else if (PlayerPrefs.GetInt ("doubleMagnettime") == 3) {
			Invoke ("DisableMagnet", 13f);
		} else if (PlayerPrefs.GetInt ("doubleMagnettime") == 4) {
			Invoke ("DisableMagnet", 15f);
		} else if (PlayerPrefs.GetInt ("doubleMagnettime") == 5) {
			Invoke ("DisableMagnet", 18f);
		} else {
			Invoke ("DisableMagnet", GameManager.instance.powerDuration);
		}

	}

	private  void DisableMagnet()
	{
		PowerUpGenerator.instance.isPowerOnScreen = false;


		for (int i = 0; i < PlayerScript.instance.magnetObject.Length; i++)
		{
			PlayerScript.instance.magnetObject [i].SetActive (false); 
		}

		PlayerAnimationController.instance.OnMagnetDisable ();
		isMagnetEnabled = false;
	}
}
