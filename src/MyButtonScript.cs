/*
 * On click, plays the optional sound and invokes the named method on scriptToCall after 0.2
 * seconds.
 */
using UnityEngine;

public class MyButtonScript : MonoBehaviour
{
	public MonoBehaviour scriptToCall;
	public string methodToInvoke;
	public AudioSource soundOnClick;

	// Use this for initialization
	void Start ()
	{
	
	}

	void OnMouseDown()
	{
		if (scriptToCall == null)
			return;

		if(soundOnClick != null)
			soundOnClick.Play();

		scriptToCall.Invoke (methodToInvoke, 0.2f);
	}
}
