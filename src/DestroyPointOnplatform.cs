/*
 * Every second, gives the parent platform to PlatformManager for repositioning once it falls
 * behind the camera.
 */
using UnityEngine;

public class DestroyPointOnPlatform : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{

		InvokeRepeating ("CheckForCameraPosition", 1f, 1f);
	}

	void CheckForCameraPosition()
	{
		if (transform.position.z < Camera.main.transform.position. z)
		{
			PlatformManager.instance.RePosition(transform.parent);
		}
	}

}
