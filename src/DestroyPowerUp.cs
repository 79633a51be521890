/*
 * Once the power-up falls behind the camera, clears PowerUpGenerator's on-screen flag and destroys
 * the parent object.
 */
using UnityEngine;

public class DestroyPowerUp : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		InvokeRepeating ("CheckForCameraPosition", 1f, 1f);
	}

	void CheckForCameraPosition()
	{
		if(transform.position.z < Camera.main.transform.position.z)
		{
			PowerUpGenerator.instance.isPowerOnScreen = false;
			Destroy(transform.parent.gameObject);
		}
	}
}
