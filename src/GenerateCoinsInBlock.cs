/*
 * Scatters coin rows along a track block, using the per-slot lane layout held by the BlockScript
 * on the same object. Start caches that block's three lane arrays and then runs one pass over
 * every slot. Each Coin or Barigade slot may get a row of coins, and each coin is paired with a
 * double coin taken from the shared pools.
 */
using UnityEngine;

public class GenerateCoinsInBlock : MonoBehaviour {

	private BlockScript myBlockScript;

	private ItemType[] leftLaneItem;
	private ItemType[] centerLaneItem;
	private ItemType[] rightLaneItem;

	private int noOfCoinInOneRow = 3;

	// Use this for initialization
	void Start ()
	{
		// GetComponent gives null if no BlockScript sits on this object, so the lines below need
		// one present, with its lane arrays filled by the time Start runs.
		myBlockScript = GetComponent<BlockScript> ();
		leftLaneItem = myBlockScript.leftLaneItem;
		centerLaneItem = myBlockScript.centerLaneItem;
		rightLaneItem = myBlockScript.rightLaneItem;

		GenerateCoins ();
	}


	void GenerateCoins()
	{
		// Only the left array's length bounds the loop, so the center and right arrays are indexed
		// with it and must be at least as long.
		for (int i = 0; i < myBlockScript.leftLaneItem.Length; i++) 
		{
			if (leftLaneItem[i] == ItemType.Coin || leftLaneItem [i] == ItemType.Barigade) 
			{
				GenerateCoins (0, i);
			}

			if (centerLaneItem[i] == ItemType.Coin || centerLaneItem [i] == ItemType.Barigade) 
			{
				GenerateCoins (1, i);
			}

			if (rightLaneItem[i] == ItemType.Coin || rightLaneItem [i] == ItemType.Barigade) 
			{
				GenerateCoins (2, i);
			}
		}

	}

	void GenerateCoins(int laneIndex, int positionIndex)
	{

		// Half of the eligible slots, on average, get no coins at all.
		if(Random.value<0.5f)
			return ;
		float x = GameManager.instance.lanePositions [laneIndex];
		float y = 0f;
		float z = 0f;

		for (int i = 0; i < noOfCoinInOneRow; i++) 
		{
			// Row start is the block's z plus one train length per slot, the initial gap and 3
			// units; with trainLength 20, initialTrainGap 40 and slot 1, that is z + 63.
			z = transform.position.z + positionIndex * myBlockScript.trainLength + myBlockScript.initialTrainGap + 3f;
			// Each coin steps one gap further along z; with a gap of 2 the three coins sit at the
			// row start plus 0, 2 and 4.
			z = z + i * GameManager.instance.gapBetweenCoins;


			// The pool returns inactive objects without activating them, so SetActive below is
			// what puts the coin in play.
			GameObject coin = ObjectPoolingManager.instance.coinPool.GetObject ();
			coin.transform.position = new Vector3 (x, y, z);
			coin.SetActive (true);


			GameObject doubleCoin = ObjectPoolingManager.instance.doublecoins.GetObject();
			doubleCoin.transform.position = new Vector3(x,y,z);
			doubleCoin.SetActive(true);
		}

	}
}
