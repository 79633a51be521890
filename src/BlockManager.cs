using UnityEngine;

public class BlockManager : MonoBehaviour {

	public static BlockManager instance;
	public GameObject firstBlock ;
	public GameObject[] blockPrefabs;

	public GameObject[] testBlocks;
	private GameObject blockContainer;

	//for test...
	int testcounter;
	int counter1;
	int count;

	GameObject tempBlock;

	bool isFirstBlock=true;

	void Awake(){
		instance = this;

		blockContainer = new GameObject ("All Blocks");
	}

	/// <summary>
	/// The first call places firstBlock. After that, every 10 random blocks are followed by 7 test
	/// blocks, then the counters reset.
	/// </summary>
	internal void GenerateBlock(Vector3 pos)

	{
		if (counter1 >= 7) {
			testcounter = 0;
			counter1 = 0;
			count=0;
		}


		if (testBlocks.Length !=0 && testcounter >=10) {
				// The first test block of each run is testBlocks[0]; later ones are random.
				tempBlock = (GameObject)Instantiate (testBlocks[count], pos, Quaternion.identity);
				tempBlock.transform.parent = blockContainer.transform;
	
			count=Random.Range(0,testBlocks.Length);
			
			counter1++;
			count = count %testBlocks.Length;
			return;
		}
		


		if (isFirstBlock) {
			tempBlock = (GameObject)Instantiate (firstBlock, pos, Quaternion.identity);
			tempBlock.transform.parent = blockContainer.transform;
			isFirstBlock = false;
			return;
		}
		int n = Random.Range (0, blockPrefabs.Length);
		testcounter ++;
		tempBlock = (GameObject)Instantiate (blockPrefabs[n], pos, Quaternion.identity);
		tempBlock.transform.parent = blockContainer.transform;
	}

}
