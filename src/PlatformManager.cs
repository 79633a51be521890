/*
 * Lays track pieces end to end. Each new piece goes to spawnPoint, which then moves to that
 * piece's "Spwan Point" child. The first minNoOfPlatform random pieces appear 0.1 s apart, and
 * RePosition later moves an existing piece to the front. Every placement asks BlockManager for a
 * block at the piece's position.
 */
using System.Collections;
using UnityEngine;

public class PlatformManager : MonoBehaviour {

	public static PlatformManager instance;

	public Vector3 startPos;
	public GameObject[] platform;
	internal Vector3 spawnPoint;

	public ArrayList platformArrayList;
	public int minNoOfPlatform = 4;
	private int platformCount;

	void Awake ()
	{
		instance = this;
	}
		
	void Start ()
	{
		platformArrayList = new ArrayList ();	
		spawnPoint = startPos;
		StartCoroutine (GenerateInitialPlatforms ());
	}

	IEnumerator GenerateInitialPlatforms ()
	{
		for (int i = 0; i < minNoOfPlatform; i++) 
		{
			int rand = Random.Range (0, platform.Length);
			platformCount++;
			GameObject temp = (GameObject)Instantiate (platform [rand], spawnPoint,Quaternion.identity);
			// FindChild returns null if the prefab has no child with this exact name, and reading
			// .position would then throw.
			spawnPoint = temp.transform.FindChild("Spwan Point").position;
			platformArrayList.Add (temp);

			BlockManager.instance.GenerateBlock (temp.transform.position);

			yield return new WaitForSeconds (0.1f);
			
		}
	}
	

	/// <summary>
	/// The piece takes the current end, spawnPoint moves past it, and a power-up may spawn at the
	/// new end.
	/// </summary>
	internal void RePosition(Transform temp)
	{
		Debug.Log ("reposition.......");
		temp.position = spawnPoint;
		spawnPoint = temp.FindChild ("Spwan Point").position;
		BlockManager.instance.GenerateBlock (temp.transform.position);

		PowerUpGenerator.instance.GenerateRandomPower (spawnPoint);
	}

}
