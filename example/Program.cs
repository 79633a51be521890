// The engine's part: builds the two levels as the engine would load them, loads level 0 and runs
// frames from typed commands, one a line on standard input. Art is a blank placeholder.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Class comment placeholder removed
/// </summary>
static class Program
{
	/// <summary>
	/// Start must run first so that level 0 exists. After that, each line of standard input is one
	/// command, and the loop ends when ReadLine returns null at the end of input.
	/// </summary>
	static void Main()
	{
		Start ();
		for (string line; (line = Console.ReadLine ()) != null;)
			Command (line);
	}

	/// <summary>
	/// The builders are registered before LoadLevel because LoadLevel only records the index. The
	/// Step that follows builds level 0 at the end of its frame, so the menu's Awake and OnEnable
	/// have run but its Start waits for the next frame.
	/// </summary>
	internal static void Start()
	{
		Engine.levels [0] = BuildMainMenu;
		Engine.levels [1] = BuildGame;
		Application.LoadLevel (0);
		Engine.Step ();
	}

	internal static void Command(string line)
	{
		// The split gives at most two parts, the command and the rest of the line, so a name with
		// spaces such as Tap To Start reaches Find whole.
		string[] words = line.Trim ().Split (' ', 2);
		switch (words [0])
		{
		case "click":
			// Find takes the first active object with that name in the order objects were made, so
			// when two active objects are both called Restart, the earlier one gets the click.
			GameObject target = GameObject.Find (words [1]);
			if (target == null)
				Console.WriteLine ("nothing active is called " + words [1]);
			else
				target.SendMessage ("OnMouseDown");
			break;
		case "left":
		case "right":
		case "jump":
			// The key press lasts exactly the one Step that follows, because Step clears pressed
			// keys after every Update has run.
			Engine.Press (words [0] == "left" ? KeyCode.LeftArrow : words [0] == "right" ? KeyCode.RightArrow : KeyCode.UpArrow);
			Engine.Step ();
			break;
		case "wait":
			// Seconds become a frame count: with the default 1/30 s frame, wait 2 gives round(2 /
			// 0.0333) = 60 steps, while a wait of half a frame or less gives none.
			for (int i = (int)Math.Round (float.Parse (words [1], CultureInfo.InvariantCulture) / Time.deltaTime); i > 0; i--)
				Engine.Step ();
			break;
		case "ad":
			// The word none clears the result so that no ad is ready. Any other word is parsed
			// without regard to case, so Finished and finished both name ShowResult.Finished.
			Advertisement.result = words [1] == "none" ? null : Enum.Parse<ShowResult> (words [1], true);
			break;
		case "show":
			Show ();
			break;
		default:
			Console.WriteLine ("commands: click NAME, left, right, jump, wait SECONDS, ad finished|skipped|failed|none, show");
			break;
		}
	}

	static void Show()
	{
		// The player's position and the run's score and coins exist only in level 1, hence the
		// level check before printing them.
		Console.WriteLine ("level " + Application.loadedLevel + ", state " + Game.gameState);
		if (Application.loadedLevel == 1)
			Console.WriteLine ("player " + PlayerScript.instance.transform.position + ", score " + GamePlayGUI.instance.score + ", coins " + GamePlayGUI.instance.coinsCollected);
		// Only active objects are listed: a text shows its current string, and a button shows its
		// name in brackets, which is the name the click command expects.
		foreach (GameObject g in Engine.Objects.Where (g => g.activeInHierarchy))
		{
			if (g.GetComponent<TextMesh> () is TextMesh text)
				Console.WriteLine ("  " + g.name + ": " + text.text);
			if (g.GetComponent<MyButtonScript> () != null)
				Console.WriteLine ("  [" + g.name + "]");
		}
		Console.WriteLine ("prefs: " + string.Join (", ", PlayerPrefs.All.Select (p => p.Key + "=" + p.Value)));
	}

	/// <summary>
	/// Parenting comes before the position, so z is local to parent. An object made with active
	/// false is already off when the level is woken.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float z = 0, string tag = "Untagged", bool active = true)
	{
		var g = new GameObject (name) { tag = tag };
		if (parent != null)
			g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3 (0, 0, z);
		g.SetActive (active);
		return g;
	}

	/// <summary>
	/// Each button is a child of parent, so it shows and hides with its dialog. The click command
	/// reaches it by sending OnMouseDown to its object.
	/// </summary>
	static void Button(GameObject parent, string name, MonoBehaviour target, string method, AudioSource clickSound = null)
	{
		var button = Make (name, parent).AddComponent<MyButtonScript> ();
		button.scriptToCall = target;
		button.methodToInvoke = method;
		button.soundOnClick = clickSound;
	}

	/// <summary>
	/// The collider's size is the whole box, so a size.z of 20 reaches 10 units ahead of and behind
	/// the object's position.
	/// </summary>
	static GameObject Solid(string name, string tag, Vector3 size)
	{
		GameObject g = Make (name, null, 0, tag);
		g.AddComponent<Collider> ().size = size;
		return g;
	}

	static void BuildMainMenu()
	{
		var menu = Make ("Main Menu").AddComponent<MainMenuScreen> ();
		Button (menu.gameObject, "Play", menu, "PlayButtonClicked", Make ("Click Sound").AddComponent<AudioSource> ());
	}

	static ObjectPooling Pool(GameObject pools, string item, string tag, Vector3 size)
	{
		GameObject prefab = Solid (item, tag, size);
		if (tag == "Coin")
		{
			prefab.AddComponent<CoinScript> ().coinRenderer = prefab;
			prefab.AddComponent<Renderer> ();
		}
		Make ("Destroy Obstacle", prefab).AddComponent<DestroyObstacle> ();
		// Copies take the template's active flag, so each object a pool makes from it starts
		// inactive.
		prefab.SetActive (false);
		// Prefab takes the template and its Destroy Obstacle child out of the scene list, so only
		// copies ever run.
		Engine.Prefab (prefab);
		var pool = Make (item + " Pool", pools).AddComponent<ObjectPooling> ();
		pool.objectToPool = prefab;
		return pool;
	}

	/// <summary>A lane's rows, one letter a row: . None, T Train, B Barigade, S SlantTrain,
	/// M movingTrains, m smallmovingTrain, G groupcoins, C Coin.</summary>
	internal static ItemType[] Lane(string rows) => rows.Select (c => (ItemType)".TBSMmGC".IndexOf (c)).ToArray ();

	/// <summary>
	/// Each lane string gives one item per row through Lane. For example, First Block's center lane
	/// CCCC.... is Coin for rows 0 to 3 and None for rows 4 to 7.
	/// </summary>
	static GameObject Block(string name, string left, string center, string right)
	{
		GameObject g = Make (name);
		var block = g.AddComponent<BlockScript> ();
		block.leftLaneItem = Lane (left);
		block.centerLaneItem = Lane (center);
		block.rightLaneItem = Lane (right);
		g.AddComponent<GenerateCoinsInBlock> ();
		Engine.Prefab (g);
		return g;
	}

	static GameObject PowerUp(string tag)
	{
		GameObject prefab = Solid (tag, tag, new Vector3 (2, 2, 2));
		Make ("Destroy Power Up", prefab).AddComponent<DestroyPowerUp> ();
		Engine.Prefab (prefab);
		return prefab;
	}

	static void BuildGame()
	{
		var manager = Make ("Game Manager").AddComponent<GameManager> ();
		// There are three lanes 10 units apart; PlayerScript starts in lane 1, which is x 0.
		manager.lanePositions = new float[] { -10, 0, 10 };
		manager.platformCurveAmount = new Vector4 (0, -4, 0, 0);
		manager.numberOfUpperCoins = 20;

		var platforms = Make ("Platform Manager").AddComponent<PlatformManager> ();
		var material = new Material ();
		// Both platforms share one Material. Each has a spawn point and a destroy point 200 units
		// ahead on z and, as a prefab, enters the scene only as a copy.
		platforms.platform = new GameObject[2];
		for (int i = 0; i < platforms.platform.Length; i++)
		{
			GameObject platform = platforms.platform [i] = Make ("Platform " + i);
			platform.AddComponent<Renderer> ().sharedMaterial = material;
			platform.AddComponent<SetShaderOffsets> ();
			Make ("Spwan Point", platform, 200);
			Make ("Destroy Point", platform, 200).AddComponent<DestroyPointOnPlatform> ();
			Engine.Prefab (platform);
		}

		var blocks = Make ("Block Manager").AddComponent<BlockManager> ();
		blocks.firstBlock = Block ("First Block", "......T.", "CCCC....", ".......B");
		blocks.blockPrefabs = new[] {
			Block ("Block 0", "TTT..B..", "..C.BC.T", "S...MM.."),
			Block ("Block 1", "B.mm.CC.", "CC..T...", ".G.TTT.."),
			Block ("Block 2", "..CC....", "..S..G..", "GG..mB.."),
		};
		blocks.testBlocks = new[] {
			Block ("Test Block 0", "T.T.T.T.", "..B..B..", "C.C.C.C."),
			Block ("Test Block 1", "....G...", "...M....", "..C....."),
		};

		var powerUps = Make ("Power Up Generator").AddComponent<PowerUpGenerator> ();
		// The pickups are tagged Jetpack and Magnet, the tags PlayerScript.OnTriggerEnter tests,
		// and each has a 2 by 2 by 2 box.
		powerUps.powerUps = new[] { PowerUp ("Jetpack"), PowerUp ("Magnet") };

		var pools = Make ("Object Pooling Manager").AddComponent<ObjectPoolingManager> ();
		// Trains are 4 wide, so a train centered in a lane touches the 2-wide player only when
		// their x values differ by less than 3, never from the next lane 10 away.
		Vector3 train = new Vector3 (4, 8, 20);
		pools.redTrainPool = Pool (pools.gameObject, "Red Train", "Obstacle", train);
		pools.greenTrainPool = Pool (pools.gameObject, "Green Train", "Obstacle", train);
		pools.slantTrainPool = Pool (pools.gameObject, "Slant Train", "Obstacle", train);
		pools.smallBarigadePool = Pool (pools.gameObject, "Small Barricade", "Obstacle", new Vector3 (4, 3, 2));
		pools.largeBarigadePool = Pool (pools.gameObject, "Large Barricade", "Obstacle", new Vector3 (4, 6, 2));
		pools.movingTrainPool = Pool (pools.gameObject, "Moving Train", "Obstacle", train);
		pools.smallMovingTrain = Pool (pools.gameObject, "Small Moving Train", "Obstacle", new Vector3 (4, 8, 10));
		// The three coin pools are tagged Coin, so Pool also gives their templates a CoinScript
		// and a Renderer.
		pools.groupcoins = Pool (pools.gameObject, "Coin Group", "Coin", new Vector3 (1, 1, 10));
		pools.coinPool = Pool (pools.gameObject, "Coin", "Coin", new Vector3 (1, 1, 1));
		pools.doublecoins = Pool (pools.gameObject, "Double Coin", "Coin", new Vector3 (1, 1, 1));

		var sound = Make ("Sound Fx Manager").AddComponent<SoundFxManager> ();
		sound.gameMusic = Make ("Game Music", sound.gameObject).AddComponent<AudioSource> ();
		sound.gameOverSound = Make ("Game Over Sound", sound.gameObject).AddComponent<AudioSource> ();
		Make ("Upper Coins").AddComponent<UpperCoinsScript> ();

		GameObject player = Make ("Player");
		var runner = player.AddComponent<PlayerScript> ();
		runner.controller = player.AddComponent<CharacterController> ();
		runner.controller.size = new Vector3 (2, 2, 2);
		runner.playerFBX = new[] { Make ("Model", player) };
		runner.playerFBX [0].AddComponent<Animator> ();
		runner.jetPackObject = new[] { Make ("Jetpack Object", player, 0, "Untagged", false) };
		runner.magnetObject = new[] { Make ("Magnet Object", player, 0, "Untagged", false) };
		player.AddComponent<PlayerPowerManager> ();
		player.AddComponent<PlayerAnimationController> ();
		// The Coin Collector box reaches 15 units to each side of the player and 15 ahead and
		// behind, far beyond the player's own 2-unit box.
		Make ("Coin Collector", player, 0, "CoinCollector").AddComponent<Collider> ().size = new Vector3 (30, 4, 30);

		GameObject camera = Make ("Main Camera", null, 0, "MainCamera");
		camera.transform.position = new Vector3 (0, 8, -10);
		camera.AddComponent<Camera> ();
		camera.AddComponent<CameraFollowScript> ().target = player.transform;

		var gui = Make ("Game Play GUI").AddComponent<GamePlayGUI> ();
		Button (gui.gameObject, "Tap To Start", manager, "StartGame");
		Button (gui.gameObject, "Pause", gui, "PauseButtonClicked");
		// FindChild needs the Pause button made on the line before. The player and that button are
		// the objects PauseButtonClicked deactivates.
		manager.playingObjects = new[] { player, gui.transform.FindChild ("Pause").gameObject };
		gui.noInternetnoCoins = Make ("No Internet", gui.gameObject, 0, "Untagged", false);

		var pause = Make ("Pause Screen").AddComponent<PauseScreenScript> ();
		Button (pause.gameObject, "Resume", pause, "ResumeButtonClicked");
		Button (pause.gameObject, "Restart", pause, "RestartButtonClicked");
		Button (pause.gameObject, "Main Menu", pause, "MainMenuButtonClicked");
		// The pause screen is only a template: each pause instantiates a copy, and Instantiate
		// points the copy's buttons at the copy's PauseScreenScript rather than this one.
		Engine.Prefab (pause.gameObject);
		gui.pauseScreenPrefab = pause.gameObject;

		var saveMe = Make ("Save Me").AddComponent<SaveMe> ();
		saveMe.saveMeDia = saveMe.gameObject;
		saveMe.endTime = 5;
		saveMe.showTimeText = Make ("Countdown", saveMe.gameObject).AddComponent<TextMesh> ();
		saveMe.showDiamond = Make ("Price", saveMe.gameObject).AddComponent<TextMesh> ();
		Button (saveMe.gameObject, "Save Me Button", saveMe, "DiamondButton");
		Button (saveMe.gameObject, "Watch Video", saveMe, "ShowRewardedAd");
		Button (saveMe.gameObject, "Skip", saveMe, "SkipButton");
		// Too Few Coins and End Scene are roots, not children of Save Me, so turning Save Me on or
		// off does not change them.
		saveMe.insufficientCash = Make ("Too Few Coins", null, 0, "Untagged", false);
		Button (saveMe.insufficientCash, "OK", saveMe, "OkButton");
		saveMe.EndScene = Make ("End Scene", null, 0, "Untagged", false);
		saveMe.player = player;

		var popup = Make ("Game Over Popup").AddComponent<GameOverPopupScript> ();
		popup.distanceText = Make ("Distance", popup.gameObject).AddComponent<TextMesh> ();
		popup.Scoretext = Make ("Coins", popup.gameObject).AddComponent<TextMesh> ();
		popup.AllSumtext = Make ("Lifetime Total", popup.gameObject).AddComponent<TextMesh> ();
		popup.scorecounter = popup.gameObject.AddComponent<AudioSource> ();
		Button (popup.gameObject, "Restart", popup, "RestartButtonClicked");
		Button (popup.gameObject, "Main Menu", popup, "MainMenuButtonClicked");
		Button (popup.gameObject, "Double Coins", popup, "doubleCoins");
		Button (popup.gameObject, "Show Ad", popup, "ShowAd");
		Button (popup.gameObject, "Watch Video", popup, "ShowRewardedAd");
		// The confirmation stays in the scene when the popup is destroyed.
		popup.doubleCoinAddedDia = Make ("Coins Doubled", null, 0, "Untagged", false);
		Button (popup.doubleCoinAddedDia, "OK", popup, "DoubleCoinAddedOkButton");
		Engine.Prefab (popup.gameObject);
		// GamePlayGUI.ShowGameOverDialogue reaches this template through SaveMe.instance and
		// instantiates it.
		saveMe.gameOverScreenPrefab = popup.gameObject;
	}
}
