/*
 * Fills one track block with pooled obstacles and coin groups across three lanes. At Start it may
 * swap the left and right lane arrays, then walks each lane's array in index order. Each entry
 * other than None is placed at the lane's x from GameManager.lanePositions and z = initialTrainGap
 * + i * trainLength, offset by the block's own position. Consecutive Train entries in a lane share
 * one colour, which currentTrainType tracks; it resets at each lane start and on any non-Train
 * entry.
 */
using UnityEngine;

public enum ItemType
{
	None,
	Train,
	Barigade,
	SlantTrain,
	movingTrains,
	smallmovingTrain,
	groupcoins,
	Coin
}

public class BlockScript : MonoBehaviour
{
	/// <summary>
	/// Each Awake overwrites this, so with several blocks it holds the last one awakened.
	/// </summary>
	public static BlockScript instance;
	public ItemType[] leftLaneItem; //lane position 0
	public ItemType[] centerLaneItem; //lane position 1
	public ItemType[] rightLaneItem;  // lane position 2

	/// <summary>
	/// Z of slot 0 from the block origin. With 40 and 20, slot 3 sits at 40 + 3 * 20 = 100.
	/// </summary>
	internal float initialTrainGap = 40f;
	internal float trainLength = 20f;

	/// <summary>
	/// Colour of the train run in progress in the current lane; empty means the next Train picks a
	/// fresh colour.
	/// </summary>
	private string currentTrainType = string.Empty;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		SwapLanes ();
		PopulateBlocks ();
	}

	void SwapLanes()
	{
		// About half the time left and right trade contents, mirroring the layout; the center lane
		// never moves.
		float rand = Random.value;
		if (rand < 0.5f) {
			ItemType[] tempType = leftLaneItem;
			leftLaneItem = rightLaneItem;
			rightLaneItem = tempType;
		}
	}

	internal void PopulateBlocks()
	{
		// Lane indices 0, 1 and 2 index GameManager.lanePositions for the x coordinate.
		PopulateAColumn (leftLaneItem, 0);
		PopulateAColumn (centerLaneItem, 1);
		PopulateAColumn (rightLaneItem, 2);
	}

	private void PopulateAColumn(ItemType[] data, int lanePos)
	{
		// Reset so a run in one lane never carries its colour into the next.
		currentTrainType = string.Empty;
		for (int i=0; i<data.Length; i++) {

			// This runs before the None check, so an empty slot also breaks a run: Train, None,
			// Train can give two colours.
			if(data[i] != ItemType.Train)
				currentTrainType = string.Empty;

			if (data[i] == ItemType.None)
				continue;

			// Each type has its own test; an entry matching none of them, such as Coin, places
			// nothing.
			if(data[i] == ItemType.Train)
			{
				CreateTrain(i, lanePos);
			}

			if(data[i] == ItemType.SlantTrain)
			{
				CreateSlantTrain(i, lanePos);
			}


			if(data[i] == ItemType.Barigade)
			{
				CreateBarigade(i, lanePos);
			}

			if (data[i] == ItemType.movingTrains) {
				CreateMovingTrains (i, lanePos);
			}
			if (data [i] == ItemType.smallmovingTrain) {
				CreateSmallMovingTrains (i, lanePos);

			}

			if (data [i] == ItemType.groupcoins) {
				CreateGroupCoins(i, lanePos);
			}
		
		}
	}

	private void CreateTrain(int i, int lanePos)
	{
		float xx = GameManager.instance.lanePositions [lanePos];
		float yy = 0f;
		float zz = initialTrainGap + i * trainLength;

		// Adding the block's position makes slot coordinates local to this block.
		Vector3 trainPos = new Vector3 (xx, yy, zz) + transform.position;

		GameObject train;
		if(currentTrainType == string.Empty)
		{
			// The integer overload excludes the upper bound, so rand is 0 or 1.
			int rand = Random.Range(0, 2);

			if(rand == 0)
			{
				train = ObjectPoolingManager.instance.redTrainPool.GetObject();
				currentTrainType = "Red"; // so that we can decide consecutive train.
			}
			else
			{
				train = ObjectPoolingManager.instance.greenTrainPool.GetObject();
				currentTrainType = "Green";  // so that we can decide consecutive train.
			}
		}
		else
		{
			// Later trains in the same run reuse the first train's pool.
			if(currentTrainType == "Red")
			{
				train = ObjectPoolingManager.instance.redTrainPool.GetObject();
			}
			else if(currentTrainType == "Green")
			{
				train = ObjectPoolingManager.instance.greenTrainPool.GetObject();
			}
			else
			{
				train = ObjectPoolingManager.instance.greenTrainPool.GetObject();
			}
		}

		// Position is set before activation so the pooled object appears already at its slot.
		train.transform.position = trainPos;
		train.SetActive (true);
	}

	private void CreateSlantTrain(int i, int lanePos)
	{
		float xx = GameManager.instance.lanePositions [lanePos];
		float yy = 0f;
		float zz = initialTrainGap + i * trainLength;
		
		Vector3 obstaclePos = new Vector3 (xx, yy, zz) + transform.position;

		GameObject slantTrain = ObjectPoolingManager.instance.slantTrainPool.GetObject ();
		slantTrain.transform.position = obstaclePos;
		slantTrain.SetActive (true);
	}

	private void CreateBarigade(int i, int lanePos)
	{
		float xx = GameManager.instance.lanePositions [lanePos];
		float yy = 0f;
		float zz = initialTrainGap + i * trainLength;
		
		Vector3 barigadePos = new Vector3 (xx, yy, zz) + transform.position;

		GameObject barigade;

		// Even odds between the small and large pools.
		float rand = Random.value;
		if (rand < 0.5f) 
		{
			barigade = ObjectPoolingManager.instance.smallBarigadePool.GetObject ();
		} 
		else 
		{
			barigade = ObjectPoolingManager.instance.largeBarigadePool.GetObject ();
		}

		barigade.transform.position = barigadePos;
		barigade.SetActive (true);
	}



	private void CreateMovingTrains(int i, int lanePos)
	{
		float xx = GameManager.instance.lanePositions [lanePos];
		float yy = 0f;
		float zz = initialTrainGap + i * trainLength;
		
		Vector3 trainPos = new Vector3 (xx, yy, zz) + transform.position;
		
		// Same slot placement as CreateTrain; only the pool differs.
		GameObject movingTrains = ObjectPoolingManager.instance.movingTrainPool.GetObject ();
		

		movingTrains.transform.position = trainPos;
		movingTrains.SetActive (true);
	}

	private void CreateSmallMovingTrains(int i, int lanePos)
	{
		float xx = GameManager.instance.lanePositions [lanePos];
		float yy = 0f;
		float zz = initialTrainGap + i * trainLength;
		
		Vector3 trainPos = new Vector3 (xx, yy, zz) + transform.position;
		
		GameObject smallmovingTrains = ObjectPoolingManager.instance.smallMovingTrain.GetObject ();
		
		
		smallmovingTrains.transform.position = trainPos;
		smallmovingTrains.SetActive (true);
		
	}

	private void CreateGroupCoins(int i, int lanePos)
	{
		float xx = GameManager.instance.lanePositions [lanePos];
		float yy = 0f;
		float zz = initialTrainGap + i * trainLength;

		Vector3 trainPos = new Vector3 (xx, yy, zz) + transform.position;

		// Group coins share the train slot grid, so one occupies a full trainLength slot.
		GameObject Groupcoins= ObjectPoolingManager.instance.groupcoins.GetObject ();

		Groupcoins.transform.position = trainPos;
		Groupcoins.SetActive (true);
		
	}

}
