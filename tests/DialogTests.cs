/*
 * Checks the continue dialog that opens after a crash, the game over popup that follows it, and
 * the pause menu, by driving the game with typed clicks and waits. Crash leaves a test on the open
 * continue dialog, and GameOverPopup goes one step further past it, so each test starts from the
 * screen it needs. Crashes after the first are forced through GameManager.instance.GameIsOver, and
 * Advertisement.result sets how a rewarded ad ends.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class DialogTests : GameTest
{
	/// <summary>
	/// Plays until the runner crashes, then waits 0.3 s so the continue dialog, which opens within
	/// a quarter second of the crash, is on screen.
	/// </summary>
	static void Crash()
	{
		Play ();
		UntilGameOver ();
		Run ("wait 0.3");
	}

	/// <summary>
	/// Skips the continue dialog, leaving the game over popup open.
	/// </summary>
	static void GameOverPopup()
	{
		Crash ();
		Run ("click Skip", "wait 0.3");
	}

	[Fact]
	public void ContinueCountdownStartsAgainOnEachCrashAndEndsInTheGameOverPopup()
	{
		Crash ();
		// The countdown shows 4 right after the crash.
		Assert.Equal ("4", Text ("Countdown"));
		Run ("wait 3", "ad finished", "click Watch Video", "wait 0.3");
		GameManager.instance.GameIsOver ();
		Run ("wait 0.3");
		// After a second, forced crash the countdown starts again at 4 rather than where the first
		// one stopped.
		Assert.Equal ("4", Text ("Countdown"));
		Run ("wait 3.5");
		Assert.NotNull (Find ("Save Me"));
		// The dialog is still open 3.8 s after the second crash and gone by 4.8 s, with the game
		// over popup in its place.
		Run ("wait 1");
		Assert.Null (Find ("Save Me"));
		Assert.NotNull (Find ("Game Over Popup"));
	}

	[Fact]
	public void PaidContinuesTakeTheCoinsDoubleThePriceAndStopAtFour()
	{
		Play ();
		// 1000 coins cover the four prices 50, 100, 200 and 400, which sum to 750, and leave 250,
		// below the next price of 800.
		GamePlayGUI.instance.coinsCollected = 1000;
		UntilGameOver ();
		Run ("wait 0.3");
		// Doubling past 400 ends the loop after four paid continues.
		for (int price = 50; price <= 400; price *= 2)
		{
			Assert.Equal (price.ToString (), Text ("Price"));
			int coins = PlayerPrefs.GetInt ("coins");
			float z = Player.z;
			Run ("click Save Me Button", "wait 0.3");
			Assert.Equal (Game.GameState.Playing, Game.gameState);
			Assert.Equal (coins - price, PlayerPrefs.GetInt ("coins"));
			// A continue moves the runner back more than 60 units and clears every active obstacle
			// within 200 units of the camera.
			Assert.True (Player.z < z - 60);
			Assert.DoesNotContain (Engine.Objects, g => g.CompareTag ("Obstacle") && g.activeSelf && Vector3.Distance (g.transform.position, Camera.main.transform.position) < 200);
			Run ("wait 0.5");
			// A train placed 100 units ahead half a second later stays active, so clearing happens
			// only at the moment of continuing.
			GameObject later = ObjectPoolingManager.instance.redTrainPool.GetObject ();
			later.transform.position = Camera.main.transform.position + new Vector3 (-10, 0, 100);
			later.SetActive (true);
			Run ("wait 0.1");
			Assert.True (later.activeSelf);
			GameManager.instance.GameIsOver ();
			Run ("wait 0.3");
		}
		// The fifth attempt fails: the game stays over and the Too Few Coins notice opens.
		Run ("click Save Me Button", "wait 0.3");
		Assert.Equal (Game.GameState.GameOver, Game.gameState);
		Assert.NotNull (Find ("Too Few Coins"));
	}

	[Fact]
	public void TooFewCoinsShowsANoticeWhoseOkEndsTheGame()
	{
		Crash ();
		// 49 coins is one short of the first price of 50, and the failed purchase leaves the count
		// unchanged.
		PlayerPrefs.SetInt ("coins", 49);
		Run ("click Save Me Button", "wait 0.3");
		Assert.Null (Find ("Save Me"));
		Assert.NotNull (Find ("Too Few Coins"));
		Run ("click OK", "wait 0.3");
		Assert.NotNull (Find ("Game Over Popup"));
		Assert.Equal (49, PlayerPrefs.GetInt ("coins"));
	}

	[Fact]
	public void FinishedRewardedAdContinuesAtTheSamePrice()
	{
		Crash ();
		float z = Player.z;
		Advertisement.result = ShowResult.Finished;
		Run ("click Watch Video", "wait 0.3");
		Assert.Equal (Game.GameState.Playing, Game.gameState);
		Assert.True (Player.z < z - 60);
		GameManager.instance.GameIsOver ();
		Run ("wait 0.3");
		// A watched ad does not raise the price, so the next crash still asks 50.
		Assert.Equal ("50", Text ("Price"));
	}

	[Theory]
	[InlineData (ShowResult.Skipped, "click Watch Video", "Game Over Popup")]
	[InlineData (ShowResult.Failed, "click Watch Video", "Game Over Popup")]
	[InlineData (null, "click Watch Video", "No Internet")]
	[InlineData (null, "click Skip", "Game Over Popup")]
	public void UnfinishedAdOrSkipEndsTheGame(ShowResult? ad, string click, string shown)
	{
		Crash ();
		Advertisement.result = ad;
		Run (click, "wait 0.3");
		Assert.NotNull (Find (shown));
		Assert.Equal (Game.GameState.GameOver, Game.gameState);
	}

	[Fact]
	public void GameOverPopupCountsUpStepByStepToTheRunAndAddsItToTheLifetimeTotal()
	{
		// The lifetime total starts at 100; the popup writes and shows the new total at once,
		// while its distance and coin counters still animate.
		PlayerPrefs.SetInt ("AllSumScore", 100);
		GameOverPopup ();
		int distance = PlayerPrefs.GetInt ("distance"), coins = PlayerPrefs.GetInt ("coins");
		Assert.Equal (100 + distance + coins + 2, PlayerPrefs.GetInt ("AllSumScore"));
		Assert.Equal ((100 + distance + coins + 2).ToString (), Text ("Lifetime Total"));
		Run ("wait 1");
		// One second in the counters are partway up, and after 30 s they show the run's final
		// distance and coins.
		Assert.InRange (int.Parse (Text ("Distance")), 5, 50);
		Assert.InRange (int.Parse (Text ("Coins")), 1, 2);
		Run ("wait 30");
		Assert.Equal (coins.ToString (), Text ("Coins"));
		Assert.Equal (distance.ToString (), Text ("Distance"));
	}

	[Theory]
	[InlineData ("click Restart", 1)]
	[InlineData ("click Main Menu", 0)]
	public void RestartAndMainMenuBankTheCoins(string click, int level)
	{
		// Both buttons add the run's coins to a banked total of 5; Restart reloads level 1 and
		// Main Menu loads level 0.
		PlayerPrefs.SetInt ("TotalCoins", 5);
		GameOverPopup ();
		Run (click, "wait 0.3");
		Assert.Equal (level, Application.loadedLevel);
		Assert.Null (Find ("Game Over Popup"));
		Assert.Equal (5 + PlayerPrefs.GetInt ("coins"), PlayerPrefs.GetInt ("TotalCoins"));
	}

	[Fact]
	public void DoubleCoinsDoublesBeforeBanking()
	{
		GameOverPopup ();
		int coins = PlayerPrefs.GetInt ("coins");
		Run ("click Double Coins", "wait 0.3");
		// PlayerPrefs start fresh, so the banked total is exactly twice the run's coins, and the
		// game returns to the Start state.
		Assert.Equal (2 * coins, PlayerPrefs.GetInt ("TotalCoins"));
		Assert.Null (Find ("Game Over Popup"));
		Assert.Equal (Game.GameState.Start, Game.gameState);
	}

	[Fact]
	public void FinishedAdOnThePopupDoublesBanksAndConfirms()
	{
		GameOverPopup ();
		int coins = PlayerPrefs.GetInt ("coins");
		Advertisement.result = ShowResult.Finished;
		Run ("click Watch Video", "wait 0.3");
		Assert.Null (Find ("Game Over Popup"));
		// The doubled coins are banked before the Coins Doubled notice is closed with OK.
		Assert.Equal (2 * coins, PlayerPrefs.GetInt ("TotalCoins"));
		Run ("click OK", "wait 0.3");
		Assert.Null (Find ("Coins Doubled"));
		Assert.Equal (Game.GameState.Start, Game.gameState);
	}

	[Fact]
	public void PauseHidesThePlayingObjectsAndResumeShowsThemHalfASecondLater()
	{
		Play ();
		Run ("click Pause", "wait 0.3");
		Assert.Equal (Game.GameState.Paused, Game.gameState);
		Assert.Null (Find ("Player"));
		Assert.NotNull (Find ("Resume"));
		// 0.6 s after Resume the Pause button is still hidden; by 0.8 s the runner and the button
		// are back and the runner moves forward again.
		Run ("click Resume", "wait 0.6");
		Assert.Null (Find ("Pause"));
		Run ("wait 0.2");
		Assert.NotNull (Find ("Player"));
		Assert.NotNull (Find ("Pause"));
		float z = Player.z;
		Run ("wait 1");
		Assert.True (Player.z > z);
		Assert.Null (Find ("Resume"));
	}

	[Theory]
	[InlineData ("click Restart", 1, "Pause")]
	[InlineData ("click Main Menu", 0, "Play")]
	public void PauseRestartReloadsAndMainMenuGoesToTheMenu(string click, int level, string button)
	{
		Play ();
		// Restart lands on level 1 with the Pause button shown; Main Menu lands on level 0 with
		// the Play button.
		Run ("click Pause", "wait 0.3", click, "wait 1.5");
		Assert.Equal (level, Application.loadedLevel);
		Assert.NotNull (Find (button));
		Assert.Null (Find ("Resume"));
	}
}
