/*
 * Gives other scripts the scene's music and game-over sound through a static instance.
 */
using UnityEngine;

public class SoundFxManager : MonoBehaviour {

	public static SoundFxManager instance;
	public AudioSource gameMusic;
	public AudioSource gameOverSound;

	void Awake()
	{
		instance = this;
	}
}
