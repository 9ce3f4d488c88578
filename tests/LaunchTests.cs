/*
 * Launches the program twice, resetting the host in between, and checks that the saved launch
 * count goes from 1 to 2 and that NorritroInterstitialAd.Shown fires only on the second launch.
 */
using UnityEngine;
using Xunit;

public class LaunchTests : Game
{
	[Fact]
	public void LaunchCountsAndShowsTheHouseAdFromTheSecondLaunch()
	{
		int shown = 0;
		System.Action count = () => shown++;
		NorritroInterstitialAd.Shown += count;
		try
		{
			Launch();
			Assert.Equal("GameScene", SceneName);
			Assert.Equal(1, Globals.AppLaunchCount);
			Assert.Equal(0, shown);

			Host.Reset();
			Launch();
			Assert.Equal(2, Globals.AppLaunchCount);
			Assert.Equal(1, shown);
		}
		finally
		{
			NorritroInterstitialAd.Shown -= count;
		}
	}
}
