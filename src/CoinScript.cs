/*
 * Spins the coin each frame; once the magnet is on and it touches the CoinCollector trigger, it
 * moves toward the player while visible.
 */
using UnityEngine;

public class CoinScript : MonoBehaviour
{
	public GameObject coinRenderer;
	private bool moveCoinTowardsPlayer = false;
	public float speed = 50f;

	void Start()
	{
		moveCoinTowardsPlayer = false;
	}

	void Update()
	{
		// rotate coins
		transform.Rotate (Vector3.up * Time.deltaTime * 120f);

		if(moveCoinTowardsPlayer && coinRenderer.GetComponent<Renderer>().isVisible)
		{
			transform.position = Vector3.MoveTowards(transform.position, PlayerScript.instance.transform.position, speed *Time.deltaTime);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("CoinCollector") && PlayerPowerManager.instance.isMagnetEnabled)
			moveCoinTowardsPlayer = true;
	}

	void OnDisable()
	{
		// Clearing here stops a re-enabled pooled coin from flying to the player.
		moveCoinTowardsPlayer = false;
	}
}
