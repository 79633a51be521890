using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each test starts the example's host on level 0 with fresh PlayerPrefs, no ad ready and
/// a seeded Random, and drives it with the example's typed commands.</summary>
public abstract class GameTest
{
	protected GameTest()
	{
		PlayerPrefs.path = Path.Combine (Path.GetTempPath (), Path.GetRandomFileName ());
		Advertisement.result = null;
		Random.InitState (7);
		Game.bestScore = 0;
		Program.Start ();
	}

	protected static void Run(params string[] lines)
	{
		foreach (string line in lines)
			Program.Command (line);
	}

	protected static void Play() => Run ("click Play", "wait 0.5", "click Tap To Start", "wait 0.3");

	protected static void UntilGameOver()
	{
		for (int frame = 0; Game.gameState != Game.GameState.GameOver; frame++)
		{
			Assert.True (frame < 900, "no crash in 30 s");
			Engine.Step ();
		}
	}

	protected static Vector3 Player => PlayerScript.instance.transform.position;
	protected static GameObject Find(string name) => GameObject.Find (name);
	protected static string Text(string name) => Find (name).GetComponent<TextMesh> ().text;
	protected static GameObject[] Active(ObjectPooling pool) => pool.objectArrayList.Cast<GameObject> ().Where (g => g.activeSelf).ToArray ();

	/// <summary>Puts a power-up where it will be picked up, as GenerateRandomPower would.</summary>
	protected static void PowerUpAtPlayer(int index)
	{
		PowerUpGenerator.instance.isPowerOnScreen = true;
		Object.Instantiate (PowerUpGenerator.instance.powerUps [index], Player + new Vector3 (0, 0, 1), Quaternion.identity);
	}
}
