/*
 * Spawns one random power-up at a time. The isPowerOnScreen flag blocks further spawns until
 * PlayerPowerManager clears it.
 */
using UnityEngine;

public class PowerUpGenerator : MonoBehaviour {

	public static PowerUpGenerator instance;
	public GameObject []powerUps;
	internal bool isPowerOnScreen;

	void Awake()
	{
		instance = this;
	}


	internal void GenerateRandomPower(Vector3 pos)
	{
		Debug.Log ("power up generated.....");

		if(isPowerOnScreen)
			return ;

		isPowerOnScreen = true;

		// The integer Range excludes its upper bound, so one of lanes 0 to 2 is picked; the
		// power-up lands 10 units past the given position.
		pos.x = GameManager.instance.lanePositions [Random.Range (0, 3)];

		Instantiate (powerUps[Random.Range(0,powerUps.Length)], pos+(new Vector3 (0, 0, 10)), Quaternion.identity); 

	}
}
