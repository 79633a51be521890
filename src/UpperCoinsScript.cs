using System.Collections;
using UnityEngine;

public class UpperCoinsScript : MonoBehaviour {

	public static UpperCoinsScript instance;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Lays the jetpack's coins at jetPackHeight in the player's lane, one a frame, starting 100
	/// units ahead so that the player has risen before it reaches them.
	/// </summary>
	internal IEnumerator CreateJetpackCoins()
	{
		Vector3 start = PlayerScript.instance.transform.position;
		for (int i = 0; i < GameManager.instance.numberOfUpperCoins; i++)
		{
			GameObject coin = ObjectPoolingManager.instance.coinPool.GetObject ();
			coin.transform.position = new Vector3 (start.x, GameManager.instance.jetPackHeight, start.z + 100f + i * GameManager.instance.gapBetweenCoins);
			coin.SetActive (true);
			yield return null;
		}
	}
}
