/*
 * Switches the first player model's Animator between the Run and Jump clips. A jump falls back to
 * Run after 0.6 seconds, and the end of the magnet restores Run only when no jetpack is on.
 */
using UnityEngine;

public class PlayerAnimationController : MonoBehaviour {

	public static PlayerAnimationController instance;

	void Awake()
	{
		instance = this;
	}

	internal void PlayRunAnimation()
	{
		PlayerScript.instance.playerFBX [0].GetComponent<Animator> ().Play ("Run");
	}

	internal void PlayJumpAnimation()
	{
		PlayerScript.instance.playerFBX [0].GetComponent<Animator> ().Play ("Jump");
		// Cancelled by EnableJetPack, so it cannot override the flying clip.
		Invoke ("PlayRunAnimation", 0.6f);
	}

	internal void OnMagnetDisable()
	{
		if (!PlayerPowerManager.instance.isJetpackEnabled)
			PlayRunAnimation ();
	}
}
