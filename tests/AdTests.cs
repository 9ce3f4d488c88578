using System;
using System.Collections.Generic;
using Heyzap;
using UnityEngine;
using Xunit;

public class AdTests : Game
{
	[Fact]
	public void TheFifthCountedGameShowsAnInterstitialThenTheGameOverPanelAndABanner()
	{
		ReadyAds();
		Globals.TotalGamesPlayed = 6;
		Globals.InterstitialAdStepCount = 4;
		// Nothing left to unlock: no pop-up that holds the panel back a second.
		foreach (string key in new[] { "CHARACTER-BALL", "CHARACTER-DOT", "CHARACTER-MOON" })
		{
			PlayerPrefs.SetInt(key, 0);
		}
		List<bool> panelShownAtAd = new List<bool>();
		Action shown = () => panelShownAtAd.Add(IsShown("GameOver"));
		AdsHelper.InterstitialAdShown += shown;
		try
		{
			OpenGame();
			Assert.False(AdsHelper.IsBannerShown);
			TapEmpty();
			Die();

			Assert.Equal(new[] { false }, panelShownAtAd);
			Assert.Equal(0, Globals.InterstitialAdStepCount);
			Assert.True(IsShown("GameOver"));
			Assert.True(AdsHelper.IsBannerShown);
		}
		finally
		{
			AdsHelper.InterstitialAdShown -= shown;
		}
	}

	[Fact]
	public void GamesCountOnlyAfterTheSixthAndAFailedInterstitialAlsoLeadsToGameOver()
	{
		ReadyAds();
		Globals.TotalGamesPlayed = 5;
		Globals.InterstitialAdStepCount = 4;
		int shown = 0;
		Action count = () => shown++;
		AdsHelper.InterstitialAdShown += count;
		try
		{
			OpenGame();
			TapEmpty();
			Die();
			Assert.Equal(6, Globals.TotalGamesPlayed);
			Assert.Equal(4, Globals.InterstitialAdStepCount);
			Assert.Equal(0, shown);
			Assert.True(IsShown("GameOver"));

			// The seventh game counts; the ads are switched off before the interstitial shows.
			TapEmpty();
			Host.Run(0.5f);
			TapEmpty();
			for (int i = 0; i < 600 && Handler.state != GameHandler.State.GameOver; i++)
			{
				Host.Frame();
			}
			Assert.Equal(5, Globals.InterstitialAdStepCount);
			Assert.False(IsShown("GameOver"));
			AdsHelper.IsAdsEnabled = false;
			Host.Run(1.5f);
			Assert.True(IsShown("GameOver"));
			Assert.Equal(0, shown);
			Assert.Equal(5, Globals.InterstitialAdStepCount);
			Assert.True(AdsHelper.IsInterstitialAdAvailable);

			// The round's close handler went with the failed one: a later close resets nothing.
			AdsHelper.IsAdsEnabled = true;
			AdsHelper.ShowInterstitialAdIfAvailable();
			Assert.Equal(1, shown);
			Assert.Equal(5, Globals.InterstitialAdStepCount);
		}
		finally
		{
			AdsHelper.InterstitialAdShown -= count;
		}
	}

	[Fact]
	public void InterstitialRequestsRespectTheAdsSwitchAndTheFetchInFlight()
	{
		ReadyAds();
		List<string> events = new List<string>();
		Action failed = () => events.Add("failed");
		Action shown = () => events.Add("shown");
		AdsHelper.InterstitialAdShowFailed += failed;
		AdsHelper.InterstitialAdShown += shown;
		List<string> heldAnswers = new List<string>();
		try
		{
			AdsHelper.IsAdsEnabled = false;
			AdsHelper.ShowInterstitialAdIfAvailable();
			Assert.Equal(new[] { "failed" }, events);
			Assert.True(AdsHelper.IsInterstitialAdAvailable);

			AdsHelper.IsAdsEnabled = true;
			AdsHelper.ShowInterstitialAdIfAvailable();
			Assert.Equal(new[] { "failed", "shown" }, events);
			Assert.False(AdsHelper.IsInterstitialAdAvailable);

			// None ready: the show fails and a fetch starts.
			AdsHelper.ShowInterstitialAdIfAvailable();
			Assert.Equal(new[] { "failed", "shown", "failed" }, events);
			Assert.True(AdsHelper.IsInterstitialAdAvailable);

			// While the network's answer to a fetch is outstanding, no second fetch is made. The
			// stand-in answers at once, so its answers are held back here, and the ad it loads is
			// used up behind AdsHelper's back: a fetch in flight with no ad ready.
			HZInterstitialAd.SetDisplayListener((state, tag) => heldAnswers.Add(state));
			HZInterstitialAd.Show();
			AdsHelper.FetchInterstitialAdIfNeeded();
			HZInterstitialAd.Show();
			heldAnswers.Clear();
			AdsHelper.FetchInterstitialAdIfNeeded();
			Assert.Empty(heldAnswers);
			Assert.False(AdsHelper.IsInterstitialAdAvailable);
		}
		finally
		{
			AdsHelper.InterstitialAdShowFailed -= failed;
			AdsHelper.InterstitialAdShown -= shown;
			ReadyAds();
		}
	}

	[Fact]
	public void ACompletedRewardedAdReportsCompletedThenClosedTwoFramesLater()
	{
		ReadyAds();
		List<string> events = new List<string>();
		Action completed = () => events.Add("completed");
		Action failed = () => events.Add("failed");
		Action closed = () => events.Add("closed");
		Action showFailed = () => events.Add("show failed");
		AdsHelper.IncentivizedAdCompleted += completed;
		AdsHelper.IncentivizedAdFailed += failed;
		AdsHelper.IncentivizedAdClosed += closed;
		AdsHelper.IncentivizedAdShowFailed += showFailed;
		try
		{
			AdsHelper.ShowIncentivizedAdIfAvailable();
			Assert.Empty(events);
			Host.Frame();
			Assert.Empty(events);
			Host.Frame();
			Assert.Equal(new[] { "completed", "closed" }, events);

			// None ready: it fails at once and a fetch starts.
			events.Clear();
			AdsHelper.ShowIncentivizedAdIfAvailable();
			Assert.Equal(new[] { "failed", "show failed" }, events);
			Assert.True(AdsHelper.IsIncentivizedAdAvailable);
		}
		finally
		{
			AdsHelper.IncentivizedAdCompleted -= completed;
			AdsHelper.IncentivizedAdFailed -= failed;
			AdsHelper.IncentivizedAdClosed -= closed;
			AdsHelper.IncentivizedAdShowFailed -= showFailed;
		}
	}
}
