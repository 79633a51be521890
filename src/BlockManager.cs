/*
 * Spawns track blocks at positions given by callers and parents each one under a single "All
 * Blocks" object made in Awake. The first call places firstBlock; later calls place random
 * blockPrefabs and, once ten of those have been placed and testBlocks is not empty, seven
 * testBlocks in a row before the counters reset.
 */
using UnityEngine;

public class BlockManager : MonoBehaviour {

	public static BlockManager instance;
	public GameObject firstBlock ;
	public GameObject[] blockPrefabs;

	public GameObject[] testBlocks;
	private GameObject blockContainer;

	//for test...
	int randomBlockCount;
	int testBlockCount;
	int testBlockIndex;

	GameObject tempBlock;

	bool isFirstBlock=true;

	void Awake(){
		instance = this;

		blockContainer = new GameObject ("All Blocks");
	}

	internal void GenerateBlock(Vector3 pos)

	{
		// The reset runs on the call after the seventh test block. With firstBlock on call 1,
		// calls 2 to 11 are random, calls 12 to 18 are test blocks, and call 19 starts random
		// again.
		if (testBlockCount >= 7) {
			randomBlockCount = 0;
			testBlockCount = 0;
			testBlockIndex=0;
		}


		if (testBlocks.Length !=0 && randomBlockCount >=10) {
				tempBlock = (GameObject)Instantiate (testBlocks[testBlockIndex], pos, Quaternion.identity);
				tempBlock.transform.parent = blockContainer.transform;
	
			testBlockIndex=Random.Range(0,testBlocks.Length);
			
			testBlockCount++;
			testBlockIndex = testBlockIndex %testBlocks.Length;
			return;
		}
		


		if (isFirstBlock) {
			tempBlock = (GameObject)Instantiate (firstBlock, pos, Quaternion.identity);
			tempBlock.transform.parent = blockContainer.transform;
			isFirstBlock = false;
			return;
		}
		int n = Random.Range (0, blockPrefabs.Length);
		randomBlockCount ++;
		tempBlock = (GameObject)Instantiate (blockPrefabs[n], pos, Quaternion.identity);
		tempBlock.transform.parent = blockContainer.transform;
	}

}
