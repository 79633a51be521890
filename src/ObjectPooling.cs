/*
 * Keeps reusable copies of one prefab. GetObject hands back the first inactive copy it holds, or
 * creates a new copy under this object and keeps it.
 */
using System.Collections;
using UnityEngine;

public class ObjectPooling : MonoBehaviour {
	public GameObject objectToPool;
	internal ArrayList objectArrayList;

	void Awake()
	{
		objectArrayList = new ArrayList () ;
	}


	/// <summary>
	/// Callers activate what they get; deactivating an object makes it reusable.
	/// </summary>
	internal GameObject GetObject()
	{
		GameObject temp = null;

		for (int i = 0; i < objectArrayList.Count; i++) 
		{

			if (!((GameObject)objectArrayList [i]).activeSelf) 
			{
				temp = (GameObject)objectArrayList [i];
				break;
			}
		}

		if (temp != null) 
		{
			return temp;
		}

		temp = (GameObject)Instantiate (objectToPool, Vector3.zero, Quaternion.identity);
		temp.transform.parent = transform;
		objectArrayList.Add (temp);

		return temp;
	}
}
