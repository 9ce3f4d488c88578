using UnityEngine;
using Xunit;

public class CoinTests : Game
{
	static readonly string[] UnlockableKeys = { "CHARACTER-BALL", "CHARACTER-DOT", "CHARACTER-MOON" };

	[Fact]
	public void ACoinSpawnsAfterAPointOppositeThePlayerAndIsCollectedOnTheWay()
	{
		Coins.Value = 0;
		Coins.TotalSingleCoinsCollected = 0;
		OpenGame();
		Assert.Equal("0", Label("CoinsLabel"));
		TapEmpty();

		// Looks after top points, where a pause is safe; a coin has an even chance each point.
		GameObject coin = null;
		int score = -1;
		while (coin == null && score < 9)
		{
			score += 2;
			Assert.Equal("TopPoint", PlayTo(score)[^1]);
			Host.Run(0.3f);
			coin = GameObject.Find("Coin(Clone)");
		}
		Assert.True(coin != null);
		Assert.Equal(-2.8f, coin.transform.position.y, 3);
		int coins = Coins.Value;
		int collected = Coins.TotalSingleCoinsCollected;

		PlayTo(score + 1);
		Assert.True(coin == null);
		Assert.Equal(coins + 1, Coins.Value);
		Assert.Equal(collected + 1, Coins.TotalSingleCoinsCollected);
		Assert.Equal(Coins.Value.ToString(), Label("CoinsLabel"));
	}

	[Fact]
	public void CoinsGetRarerOnceManyWereCollected()
	{
		int fresh = CoinsSpawnedInTwelvePoints(0);
		Host.Reset();
		PlayerPrefs.DeleteAll();
		int seasoned = CoinsSpawnedInTwelvePoints(150);
		// Several coins in one round: each collection frees the place for the next.
		Assert.True(fresh >= 4, "coins with none collected before: " + fresh);
		Assert.True(seasoned < fresh, "coins with 150 collected before: " + seasoned + ", with none: " + fresh);
		Assert.True(seasoned >= 1);
	}

	[Fact]
	public void NoCoinsWhenNoCharacterIsLeftToUnlock()
	{
		Coins.Value = 0;
		Coins.TotalSingleCoinsCollected = 0;
		foreach (string key in UnlockableKeys)
		{
			PlayerPrefs.SetInt(key, 0);
		}
		OpenGame();
		Assert.False(IsShown("CoinsLabel"));
		TapEmpty();
		PlayTo(1);
		Host.Run(0.3f);
		Assert.Equal(0, CoinCount());
		PlayTo(12);
		Assert.Equal(12, Handler.Score);
		Assert.Equal(0, Coins.Value);
		Assert.Equal(0, Coins.TotalSingleCoinsCollected);

		// One character left to unlock is enough.
		PlayerPrefs.SetInt("CHARACTER-MOON", 1);
		Die();
		TapEmpty();
		Host.Run(0.5f);
		Assert.True(IsShown("CoinsLabel"));
		TapEmpty();
		PlayTo(6);
		Assert.True(Coins.TotalSingleCoinsCollected > 0);
	}

	static int CoinCount()
	{
		return GameObject.FindGameObjectsWithTag("Coin").Length;
	}

	/// <summary>
	/// Plays one round to twelve points and counts the coins collected (the bot passes each coin).
	/// </summary>
	static int CoinsSpawnedInTwelvePoints(int collectedBefore)
	{
		Coins.Value = 0;
		Coins.TotalSingleCoinsCollected = collectedBefore;
		OpenGame();
		TapEmpty();
		PlayTo(12);
		Assert.Equal(12, Handler.Score);
		return Coins.Value;
	}
}
