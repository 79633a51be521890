using UnityEngine;

public class DestroyObstacle : MonoBehaviour
{

	void Update()
	{
		if (SaveMe.instance.pressDiamondButton && Vector3.Distance (transform.position, Camera.main.transform.position) < 200f)
		{
			// The whole parent is deactivated so the pool can reuse the full obstacle.
			transform.parent.gameObject.SetActive(false);
		}
	}

	void OnEnable()
	{
		// Restarted on each enable because pooled obstacles are disabled and enabled again.
		CancelInvoke ("CheckForCameraPosition");
		InvokeRepeating ("CheckForCameraPosition", 1f, 1f);
	}


	private void CheckForCameraPosition()
	{
		if (transform.position.z < Camera.main.transform.position. z)
		{
			transform.parent.gameObject.SetActive(false);
		}
	}

}
