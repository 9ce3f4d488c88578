/*
 * Checks which pop-up the notification system shows at game over and what its button pays. Each
 * test fixes the coin, games-played, ad-step and launch counters through SetCounters, plays a
 * round to death and reads the pop-ups as the children of the Notifications object. When only one
 * child is found, that pop-up won over any others that were also due. NextRound restarts from game
 * over and plays again, so the counters and saved times carry across the rounds of one test.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class NotificationTests : Game
{
	/// <summary>
	/// Holds DateTime.ToBinary text, so a test can place the last gift claim at a time it chooses.
	/// </summary>
	const string FreeGiftTimeReceivedKey = "FRG-SKFRGTMERCVD1044757";

	[Fact]
	public void TheUnlockPopUpSpendsAHundredCoinsOnANewCharacter()
	{
		// 150 coins pay for one unlock at 100.
		SetCounters(coins: 150, gamesPlayed: 4);
		OpenGame();
		TapEmpty();
		Die();

		// A free gift is due too (fifth game), but the unlock weighs more.
		Assert.Equal(new[] { "CharacterUnlockNotification(Clone)" }, PopUps());
		Assert.True(IsShown("GameOver"));
		Tap("UnlockButton");
		Host.Run(0.5f);

		// The unlock costs 100, so 150 − 100 = 50, and the label shows it at once.
		Assert.Equal(50, Coins.Value);
		Assert.Equal("50", Label("CoinsLabel"));
		Character selected = Globals.CharacterSystem.SelectedCharacter;
		Assert.Equal(Character.UnlockType.Unlockable, selected.CharacterUnlockType);
		Assert.False(selected.IsLocked);
		Assert.Equal(selected.DisplayName, Label("UnlockedName"));
		Assert.Equal(2, Globals.CharacterSystem.GetLockedCharactersWithUnlockTypes(Character.UnlockType.Unlockable).Count);

		TapEmpty();
		Host.Run(0.5f);
		// The next round uses the newly unlocked character.
		Assert.Equal(selected.name, Player.name);
	}

	[Fact]
	public void NoPopUpBeforeTheTutorialIsCompletedOrWhenNoneIsDue()
	{
		SetCounters(coins: 150, gamesPlayed: 10);
		// The scene is loaded directly because OpenGame would set this flag back to 1.
		PlayerPrefs.SetInt("TUTORIALCOMPLETED", 0);
		SceneManager.LoadScene("GameScene");
		Host.Run(0.5f);
		TapEmpty();
		DieAtTheCeiling();
		Assert.True(IsShown("GameOver"));
		Assert.Empty(PopUps());

		// Tutorial completed, but nothing due: no coins, few games.
		SetCounters(coins: 0, gamesPlayed: 0);
		// Set during the scene, the flag is read at the next game over.
		PlayerPrefs.SetInt("TUTORIALCOMPLETED", 1);
		TapEmpty();
		Host.Run(0.5f);
		TapEmpty();
		Die();
		Assert.True(IsShown("GameOver"));
		Assert.Empty(PopUps());
	}

	[Fact]
	public void TheFreeGiftPaysItsTableAndWaitsTwoHoursMeanwhileCoinsLeftShows()
	{
		SetCounters(coins: 0, gamesPlayed: 4);
		OpenGame();
		TapEmpty();
		Die();
		Assert.Equal(new[] { "FreeGiftNotification(Clone)" }, PopUps());
		Tap("GiftButton");
		Host.Run(0.5f);
		Assert.Equal(100, Coins.Value);
		Assert.Equal("+100", Label("GiftAmount"));

		// Received just now: not offered; the coins-left one (more than five games) shows instead.
		Coins.Value = 40;
		// Coins.Value is set to 40 after the gift paid 100, so the coins-left label shows 40 of
		// the 100 an unlock costs.
		NextRound();
		Assert.Equal(new[] { "CoinsLeftForNextCharacterNotification(Clone)" }, PopUps());
		Assert.Equal("40 / 100", Label("CoinsLeftLabel"));

		// 121 minutes back is just past the two-hour wait, so the gift is offered again.
		PlayerPrefs.SetString(FreeGiftTimeReceivedKey, DateTime.Now.AddMinutes(-121).ToBinary().ToString());
		NextRound();
		Assert.Equal(new[] { "FreeGiftNotification(Clone)" }, PopUps());
		Tap("GiftButton");
		Host.Run(0.5f);
		// The second gift pays 50, not 100, so 40 + 50 = 90.
		Assert.Equal(90, Coins.Value);
		Assert.Equal("+50", Label("GiftAmount"));
	}

	[Fact]
	public void TheVideoRewardPaysAfterTheCompletedAd()
	{
		ReadyAds();
		// The step before an interstitial; 150 coins would offer an unlock, which weighs less.
		SetCounters(coins: 150, gamesPlayed: 0);
		Globals.InterstitialAdStepCount = 4;
		OpenGame();
		TapEmpty();
		Die();
		Assert.Equal(new[] { "VideoRewardNotification(Clone)" }, PopUps());

		Tap("VideoButton");
		// The tap alone pays nothing; the 100 arrive during the run, after the ad completes: 150 +
		// 100 = 250.
		Assert.Equal(150, Coins.Value);
		Host.Run(0.5f);
		Assert.Equal(250, Coins.Value);
		Assert.Equal("+100", Label("VideoAmount"));
		// The completed video also sets the interstitial step count back to 0.
		Assert.Equal(0, Globals.InterstitialAdStepCount);
		Assert.False(IsShown("VideoButton"));
	}

	[Fact]
	public void TheShareRewardNeedsHalfTheHighscoreAndPaysAfterASuccessfulShare()
	{
		SetCounters(coins: 0, gamesPlayed: 0);
		Globals.AppLaunchCount = 2;
		// With 5 stored under this key, a round scoring 2 brings no pop-up and a round scoring 4
		// brings the share reward.
		PlayerPrefs.SetInt("HGHSCRSVKAMTSCR266", 5);
		// A gift claimed just now doesn't hold the share reward back.
		PlayerPrefs.SetString(FreeGiftTimeReceivedKey, DateTime.Now.ToBinary().ToString());
		OpenGame();
		TapEmpty();
		PlayTo(1);
		Die();
		// PlayTo(1) and the fall from the bottom point give 2.
		Assert.Equal(2, Handler.Score);
		Assert.Empty(PopUps());

		NextRound(3);
		Assert.Equal(4, Handler.Score);
		Assert.Equal(new[] { "ShareRewardNotification(Clone)" }, PopUps());
		int coins = Coins.Value;
		Tap("ShareRewardButton");
		// Coins are paid only once the share succeeds during the run.
		Assert.Equal(coins, Coins.Value);
		Host.Run(0.5f);
		Assert.Equal(coins + 100, Coins.Value);
		Assert.Equal("+100", Label("ShareAmount"));
		Assert.False(IsShown("ShareRewardButton"));
	}

	[Fact]
	public void PopUpsOnACanvasWithoutAMenuHandlerStillCountTheirRewards()
	{
		ReadyAds();
		SetCounters(coins: 0, gamesPlayed: 0);
		OpenGame();
		// The canvas holds only a Canvas and a CanvasScaler, so the pop-ups have no menu handler
		// above them.
		GameObject canvas = new GameObject("PlainCanvas", typeof(RectTransform));
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<UnityEngine.UI.CanvasScaler>().referencePixelsPerUnit = 100f;
		NotificationSystem system = Handler.notificationSystem;
		// The counts are later read on these prefab references, because the instances are
		// destroyed.
		FreeGiftNotification gift = (FreeGiftNotification)system.NotificationPrefabs.Find(n => n is FreeGiftNotification);
		VideoRewardNotification video = (VideoRewardNotification)system.NotificationPrefabs.Find(n => n is VideoRewardNotification);
		Notification[] prefabs = { gift, video };
		string[] buttons = { "GiftButton", "VideoButton" };
		for (int i = 0; i < prefabs.Length; i++)
		{
			Notification popUp = system.InstantiateNotification(prefabs[i], canvas.transform);
			Host.Run(0.5f);
			Tap(buttons[i]);
			Host.Run(0.5f);
			// Destroying each instance leaves the next pop-up's button as the only object found by
			// that name.
			UnityEngine.Object.Destroy(popUp.gameObject);
		}
		// One gift of 100 and one video of 100 bring 0 up to 200.
		Assert.Equal(200, Coins.Value);
		Assert.Equal(1, gift.AmountOfTimesReceived);
		Assert.Equal(1, video.AmountOfTimesReceived);
	}

	static void SetCounters(int coins, int gamesPlayed)
	{
		Coins.Value = coins;
		Globals.TotalGamesPlayed = gamesPlayed;
		// The ad step count and the launch count are fixed as well, so no earlier value takes part
		// in the pop-up choice.
		Globals.InterstitialAdStepCount = 0;
		Globals.AppLaunchCount = 1;
	}

	/// <summary>
	/// Restarts from the game-over panel and plays a round to the score (a fall from the bottom
	/// point scores one more).
	/// </summary>
	static void NextRound(int score = 0)
	{
		// The first tap goes from game over to the menu, and the second starts the round.
		TapEmpty();
		Host.Run(0.5f);
		TapEmpty();
		PlayTo(score);
		Die();
	}

	static string[] PopUps()
	{
		Transform parent = GameObject.Find("Notifications").transform;
		string[] names = new string[parent.childCount];
		for (int i = 0; i < names.Length; i++)
		{
			names[i] = parent.GetChild(i).name;
		}
		return names;
	}
}
