/*
 * Slides the pause panel in and out with iTween and handles its buttons. Resume sets the state
 * back to Playing and restores playing objects after half a second; Restart and Main Menu forward
 * to GamePlayGUI. Every button destroys the panel one second later, after its slide-out.
 */
using UnityEngine;

public class PauseScreenScript : MonoBehaviour
{
	public static PauseScreenScript instance;

	void Start()
	{
		instance = this;
		transform.position = new Vector3(-20f,0f,3f);
	}
	
	internal void BringItForward()
	{
		// Defaults.easeType is shared iTween state, so each move sets it first.
		iTween.Defaults.easeType = iTween.EaseType.easeOutBack;
		transform.localPosition = new Vector3 (6f, 0f, 2f);
		iTween.MoveTo (gameObject, new Vector3 (-20f, 20f, 2f), 0.8f);
	}

	internal void SendItBack()
	{
		iTween.Defaults.easeType = iTween.EaseType.easeInBack;
		iTween.MoveTo (gameObject, new Vector3 (-14f, 20f, 2f), 0.8f);
	}

	void ResumeButtonClicked()
	{
		SendItBack();
		GameManager.instance.Invoke ("ShowAllPlayingObjects", 0.5f);

		Game.gameState = Game.GameState.Playing;
		DestroyPauseScreen ();
	}
	
	void RestartButtonClicked()
	{
		iTween.Defaults.easeType = iTween.EaseType.easeInBack;
		iTween.MoveTo (gameObject, new Vector3 (-26f, 20f, 2f), 0.8f);
		// A zero delay still defers the call through Invoke rather than running it immediately.
		GamePlayGUI.instance.Invoke ("RestartButtonClicked", 0f);
		DestroyPauseScreen ();
	}

	void MainMenuButtonClicked()
	{
		iTween.Defaults.easeType = iTween.EaseType.easeInBack;
		iTween.MoveTo (gameObject, new Vector3 (-26f, 20f, 2f), 0.8f);
		GamePlayGUI.instance.Invoke ("MainMenuButtonClicked", 1f);
		DestroyPauseScreen ();
	}

	void DestroyPauseScreen()
	{
		Object.Destroy (gameObject, 1f);
	}

}
