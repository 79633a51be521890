/*
 * Checks the run itself: loading the level, running, changing lanes and jumping, the platform
 * chain and its blocks, the camera, coins, the jetpack and magnet, crashing and the best score,
 * object pool growth, and how block layouts become pooled items. Some tests place the runner,
 * coins or power-ups by hand to reach a case quickly. BlockAt5000 builds a block far ahead from
 * lane strings so its items can be checked by position.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
	[Fact]
	public void PlayButtonLoadsTheGameAfterItsClickSound()
	{
		// The click sound starts at once, but level 1 loads only after more than 0.1 s and by 0.4
		// s.
		Run ("click Play");
		Assert.True (Find ("Click Sound").GetComponent<AudioSource> ().isPlaying);
		Run ("wait 0.1");
		Assert.Equal (0, Application.loadedLevel);
		Run ("wait 0.3");
		Assert.Equal (1, Application.loadedLevel);
		Assert.Equal (Game.GameState.Start, Game.gameState);
	}

	[Fact]
	public void TapToStartRunsChangesLaneAndJumps()
	{
		Play ();
		Assert.Equal (Game.GameState.Playing, Game.gameState);
		Assert.True (SoundFxManager.instance.gameMusic.isPlaying);
		float z = Player.z;
		Run ("wait 1");
		// In one second the runner covers playerStartSpeed units, compared to one decimal place.
		Assert.Equal (z + GameManager.instance.playerStartSpeed, Player.z, 1);
		Run ("right", "wait 0.5");
		Assert.Equal (10, Player.x);
		Run ("jump", "wait 0.2");
		// 0.2 s into a jump the runner is above 2 with the Jump animation, and by 0.8 s it is back
		// on the ground running.
		Assert.True (Player.y > 2);
		Assert.Equal ("Jump", PlayerScript.instance.playerFBX [0].GetComponent<Animator> ().state);
		Run ("wait 0.6");
		Assert.Equal (0, Player.y);
		Assert.Equal ("Run", PlayerScript.instance.playerFBX [0].GetComponent<Animator> ().state);
	}

	[Fact]
	public void PlatformsChainWithBlocksObstaclesCoinsAndTheCurve()
	{
		Run ("click Play", "wait 1");
		GameObject[] platforms = PlatformManager.instance.platformArrayList.Cast<GameObject> ().ToArray ();
		Assert.Equal (PlatformManager.instance.minNoOfPlatform, platforms.Length);
		// Each platform starts at the previous one's Spwan Point child, so the chain has no gaps.
		for (int i = 1; i < platforms.Length; i++)
			Assert.Equal (platforms [i - 1].transform.FindChild ("Spwan Point").position, platforms [i].transform.position);
		Transform[] blocks = Find ("All Blocks").transform.children.ToArray ();
		Assert.Equal ("First Block", blocks [0].gameObject.name);
		// The block list begins with First Block and holds one block per platform at the same
		// position.
		Assert.Equal (platforms.Select (p => p.transform.position), blocks.Select (b => b.position));
		Assert.NotEmpty (Active (ObjectPoolingManager.instance.coinPool));
		Assert.NotEmpty (Active (ObjectPoolingManager.instance.redTrainPool).Concat (Active (ObjectPoolingManager.instance.greenTrainPool)));
		Assert.Equal (GameManager.instance.platformCurveAmount, platforms [0].GetComponent<Renderer> ().sharedMaterial.GetVector ("_QOffset"));
	}

	[Fact]
	public void PassedPlatformsMoveToTheEndWithABlockAndOnePowerUp()
	{
		Run ("click Play", "wait 1");
		var first = (GameObject)PlatformManager.instance.platformArrayList [0];
		Vector3 end = PlatformManager.instance.spawnPoint;
		int blocks = Find ("All Blocks").transform.children.Count;
		// Moving the runner to z 300 leaves the first platform behind it, so that platform is
		// recycled.
		PlayerScript.instance.transform.position = new Vector3 (0, 0, 300);
		Run ("wait 1.5");
		// The recycled platform lands on the spawn point read before the move, and one block is
		// added.
		Assert.Equal (end, first.transform.position);
		Assert.Equal (blocks + 1, Find ("All Blocks").transform.children.Count);
		// Active obstacles behind the camera, found by their Destroy Obstacle child, are gone.
		Assert.DoesNotContain (Engine.Objects, g => g.activeSelf && g.transform.FindChild ("Destroy Obstacle") != null && g.transform.position.z < Camera.main.transform.position.z);
		GameObject powerUp = Engine.Objects.Single (g => g.transform.FindChild ("Destroy Power Up") != null);
		// spawnPoint is read again after recycling, and the only power-up sits 10 units beyond it.
		Assert.Equal (PlatformManager.instance.spawnPoint.z + 10, powerUp.transform.position.z);
		// While that power-up is on screen, GenerateRandomPower adds no second one.
		PowerUpGenerator.instance.GenerateRandomPower (end);
		Assert.Single (Engine.Objects, g => g.transform.FindChild ("Destroy Power Up") != null);
		PlayerScript.instance.transform.position = new Vector3 (0, 0, powerUp.transform.position.z + 50);
		Run ("wait 1.5");
		// Once the runner is 50 units past it the power-up is destroyed, which Unity's bool
		// conversion reports as false.
		Assert.False (powerUp);
	}

	[Fact]
	public void CameraFollowsTheRunner()
	{
		Play ();
		Run ("wait 1", "right", "wait 0.3");
		Vector3 camera = Camera.main.transform.position;
		// The camera stays 45 behind and 11 above the runner; 0.3 s after a lane change its x
		// still lies between the centre lane and the runner.
		Assert.Equal (Player.z - 45, camera.z, 1);
		Assert.InRange (camera.x, 0.1f, Player.x - 0.1f);
		Assert.Equal (11, camera.y, 1);
	}

	[Fact]
	public void CoinsSpinArePickedUpAndFlyToTheMagnet()
	{
		Play ();
		GameObject coin = Active (ObjectPoolingManager.instance.coinPool) [0];
		float angle = coin.transform.eulerAngles.y;
		Run ("wait 0.1");
		Assert.NotEqual (angle, coin.transform.eulerAngles.y);
		Run ("wait 2");
		int coins = GamePlayGUI.instance.coinsCollected;
		Assert.True (coins > 0);

		GameObject leftCoin = ObjectPoolingManager.instance.coinPool.GetObject ();
		// A coin in the left lane 30 units ahead is passed by the runner in the centre lane and
		// stays active.
		leftCoin.transform.position = new Vector3 (-10, 0, Player.z + 30);
		leftCoin.SetActive (true);
		Run ("wait 1");
		Assert.True (leftCoin.activeSelf);
		leftCoin.transform.position = new Vector3 (-10, 0, Player.z + 30);
		// With power-up 1, the magnet, the same coin placed again is collected from the other
		// lane.
		PowerUpAtPlayer (1);
		Run ("wait 1");
		Assert.False (leftCoin.activeSelf);
		Assert.True (GamePlayGUI.instance.coinsCollected > coins);
	}

	[Fact]
	public void JetpackFliesWithCoinsInTheAirAndEndsAfterSixSeconds()
	{
		Play ();
		int coins = GamePlayGUI.instance.coinsCollected;
		PowerUpAtPlayer (0);
		Run ("wait 1");
		Assert.True (PlayerPowerManager.instance.isJetpackEnabled);
		Assert.True (PlayerScript.instance.jetPackObject [0].activeSelf);
		// Power-up 0 is the jetpack: within a second the runner flies at jetPackHeight.
		Assert.Equal (GameManager.instance.jetPackHeight, Player.y);
		Run ("wait 2");
		Assert.True (GamePlayGUI.instance.coinsCollected >= coins + GameManager.instance.numberOfUpperCoins);
		Run ("wait 2.8");
		// The jetpack is still on 5.8 s after pickup and off by 6.1 s, which resets the speed
		// boost to 1 and clears isPowerOnScreen; the runner then descends.
		Assert.True (PlayerPowerManager.instance.isJetpackEnabled);
		Run ("wait 0.3");
		Assert.False (PlayerPowerManager.instance.isJetpackEnabled);
		Assert.False (PowerUpGenerator.instance.isPowerOnScreen);
		Assert.Equal (1f, PlayerScript.instance.speedBoostDueToJetPack);
		Run ("wait 0.3");
		Assert.True (Player.y < GameManager.instance.jetPackHeight);
	}

	[Theory]
	[InlineData (0, "wait 6.8")]
	[InlineData (3, "wait 12.8")]
	public void MagnetLastsByItsUpgradeLevel(int level, string almostOver)
	{
		// Level 0 ends the magnet between 6.9 and 7.1 s after pickup, level 3 between 12.9 and
		// 13.1 s.
		PlayerPrefs.SetInt ("doubleMagnettime", level);
		Run ("click Play", "wait 1");
		PowerUpAtPlayer (1);
		Run ("wait 0.1");
		Assert.True (PlayerScript.instance.magnetObject [0].activeSelf);
		Run (almostOver);
		Assert.True (PlayerPowerManager.instance.isMagnetEnabled);
		Run ("wait 0.2");
		Assert.False (PlayerPowerManager.instance.isMagnetEnabled);
		Assert.False (PowerUpGenerator.instance.isPowerOnScreen);
	}

	[Fact]
	public void CrashStopsTheMusicSavesTheBestScoreAndOpensTheContinueDialog()
	{
		Play ();
		UntilGameOver ();
		Assert.False (SoundFxManager.instance.gameMusic.isPlaying);
		Assert.True (SoundFxManager.instance.gameOverSound.isPlaying);
		// The crash saves the score as the best score and the collected coins under coins; the
		// continue dialog appears only after a short delay.
		Assert.Equal (GamePlayGUI.instance.score, PlayerPrefs.GetInt ("BestScore"));
		Assert.Null (Find ("Save Me"));
		Run ("wait 0.25");
		Assert.NotNull (Find ("Save Me"));
		Assert.Equal (GamePlayGUI.instance.coinsCollected, PlayerPrefs.GetInt ("coins"));
	}

	[Fact]
	public void BestScoreIsKeptAcrossAReloadAndOnlyRises()
	{
		Play ();
		UntilGameOver ();
		// The base class resets Game.bestScore, so this is the first run's score; a second run
		// forced to end after half a second must not lower it.
		int best = Game.bestScore;
		Run ("wait 0.3", "click Skip", "wait 0.3", "click Restart", "wait 0.3", "click Tap To Start", "wait 0.5");
		GameManager.instance.GameIsOver ();
		Assert.Equal (best, Game.bestScore);
		Assert.Equal (best, PlayerPrefs.GetInt ("BestScore"));
	}

	[Fact]
	public void GetObjectReusesAnInactiveObjectAndGrowsWhenNoneIsFree()
	{
		Run ("click Play", "wait 1");
		ObjectPooling pool = ObjectPoolingManager.instance.redTrainPool;
		// With every pooled train active none is free, so GetObject has to grow the pool.
		foreach (GameObject g in pool.objectArrayList)
			g.SetActive (true);
		int count = pool.objectArrayList.Count;
		GameObject grown = pool.GetObject ();
		Assert.Equal (count + 1, pool.objectArrayList.Count);
		Assert.Equal (pool.transform, grown.transform.parent);
		// The grown object is still inactive, so the next call hands it back without growing
		// again.
		Assert.Same (grown, pool.GetObject ());
		Assert.Equal (count + 1, pool.objectArrayList.Count);
	}

	[Fact]
	public void TenRandomBlocksAreFollowedBySevenTestBlocksFromTheFirst()
	{
		Run ("click Play", "wait 1");
		// Fifteen more blocks make the list long enough to check index 18.
		for (int i = 0; i < 15; i++)
			BlockManager.instance.GenerateBlock (Vector3.zero);
		string[] names = Find ("All Blocks").transform.children.Select (b => b.gameObject.name).ToArray ();
		Assert.Equal ("First Block", names [0]);
		// Indexes 1 to 10 are random blocks, 11 to 17 are seven test blocks starting with Test
		// Block 0, and 18 is random again.
		Assert.All (names [1..11], n => Assert.StartsWith ("Block", n));
		Assert.Equal ("Test Block 0", names [11]);
		Assert.All (names [12..18], n => Assert.StartsWith ("Test Block", n));
		Assert.StartsWith ("Block", names [18]);
	}

	static GameObject BlockAt5000(string center)
	{
		var block = new GameObject ("Block Under Test");
		block.transform.position = new Vector3 (0, 0, 5000);
		var script = block.AddComponent<BlockScript> ();
		// The side lanes get as many dots as the centre has characters, so only the centre lane
		// spawns items.
		script.leftLaneItem = script.rightLaneItem = Program.Lane (new string ('.', center.Length));
		script.centerLaneItem = Program.Lane (center);
		return block;
	}

	[Fact]
	public void TrainRunsKeepOneColourAndEachItemComesFromItsOwnPool()
	{
		Run ("click Play", "wait 1");
		BlockAt5000 ("TT.TT.TT.TT.BSMmG");
		Run ("wait 0.1");
		ObjectPoolingManager pools = ObjectPoolingManager.instance;
		// Row n of the centre lane lands at x 0 and z 5040 + 20n, so row 12 is at 5280.
		bool RowIn(ObjectPooling pool, int row) => Active (pool).Any (g => g.transform.position.x == 0 && g.transform.position.z == 5040 + row * 20);
		// Rows 0, 3, 6 and 9 begin two-row trains: both rows of a pair have one colour, and both
		// colours appear across the four pairs.
		for (int row = 0; row < 12; row += 3)
		{
			Assert.NotEqual (RowIn (pools.redTrainPool, row), RowIn (pools.greenTrainPool, row));
			Assert.Equal (RowIn (pools.redTrainPool, row), RowIn (pools.redTrainPool, row + 1));
		}
		Assert.Contains (new[] { 0, 3, 6, 9 }, row => RowIn (pools.redTrainPool, row));
		Assert.Contains (new[] { 0, 3, 6, 9 }, row => RowIn (pools.greenTrainPool, row));
		// Row 12 is a barricade from either pool, and rows 13 to 16 each come from their own pool.
		Assert.True (RowIn (pools.smallBarigadePool, 12) || RowIn (pools.largeBarigadePool, 12));
		Assert.True (RowIn (pools.slantTrainPool, 13) && RowIn (pools.movingTrainPool, 14) && RowIn (pools.smallMovingTrain, 15) && RowIn (pools.groupcoins, 16));
	}

	[Fact]
	public void BlockCoinsLieInRowsOfThreeOnlyInCoinAndBarricadeSlots()
	{
		Run ("click Play", "wait 1");
		// GenerateCoinsInBlock lays the coins according to the centre lane string.
		BlockAt5000 ("CCBBT.M").AddComponent<GenerateCoinsInBlock> ();
		Run ("wait 0.1");
		Vector3[] coins = Active (ObjectPoolingManager.instance.coinPool).Select (c => c.transform.position).Where (p => p.z > 5000).OrderBy (p => p.z).ToArray ();
		Assert.NotEmpty (coins);
		foreach (IGrouping<int, Vector3> row in coins.GroupBy (p => (int)(p.z - 5043) / 20))
		{
			Assert.InRange (row.Key, 0, 3);
			// Rows 0 to 3 are the two coin and two barricade slots; each holds three coins 6 apart
			// from z 5043 + 20 × row, e.g. 5063, 5069 and 5075 for row 1.
			Assert.Equal (new[] { 0f, 6f, 12f }, row.Select (p => p.z - 5043 - row.Key * 20));
		}
		// Each coin has an active doublecoins object at the same position.
		Assert.Equal (coins, Active (ObjectPoolingManager.instance.doublecoins).Select (c => c.transform.position).Where (p => p.z > 5000).OrderBy (p => p.z));
	}
}
