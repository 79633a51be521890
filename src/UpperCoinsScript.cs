using System.Collections;
using UnityEngine;

public class UpperCoinsScript : MonoBehaviour {

	public static UpperCoinsScript instance;
	public float distanceAhead = 100f;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Lays the jetpack's coins at jetPackHeight ahead of the player in its lane, one a frame.
	/// </summary>
	internal IEnumerator CreateJetpackCoins()
	{
		Vector3 start = PlayerScript.instance.transform.position;
		for (int i = 0; i < GameManager.instance.numberOfUpperCoins; i++)
		{
			GameObject coin = ObjectPoolingManager.instance.coinPool.GetObject ();
			coin.transform.position = new Vector3 (start.x, GameManager.instance.jetPackHeight, start.z + distanceAhead + i * GameManager.instance.gapBetweenCoins);
			coin.SetActive (true);
			yield return null;
		}
	}
}
