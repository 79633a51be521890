/*
 * Lets other scripts reach the scene's pools, one per kind of obstacle and coin, through a static
 * instance.
 */
using UnityEngine;

public class ObjectPoolingManager : MonoBehaviour {

	public static ObjectPoolingManager instance;
	public ObjectPooling redTrainPool, greenTrainPool, slantTrainPool, smallBarigadePool, largeBarigadePool;
	public ObjectPooling movingTrainPool, smallMovingTrain, groupcoins, coinPool, doublecoins;

	void Awake()
	{
		instance = this;
	}
}
