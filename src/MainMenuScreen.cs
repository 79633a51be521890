/*
 * Loads build scene 1 when PlayButtonClicked is called by name.
 */
using UnityEngine;

public class MainMenuScreen : MonoBehaviour
{
	void Start()
	{
	}

	void PlayButtonClicked()
	{
		Application.LoadLevel (1);
	}


}
