/*
 * Measures the crusher's gap as the x distance between its first two children minus one unit.
 * Hover keeps the player airborne without reaching a point, so the tests can show that the walls
 * hold still on the menu, close in during play, move back after a point and end the round when
 * they meet.
 */
using UnityEngine;
using Xunit;

public class RoomTests : Game
{
	static float Gap()
	{
		Transform crusher = Handler.crusher.transform;
		return crusher.GetChild(1).position.x - crusher.GetChild(0).position.x - 1f;
	}

	/// <summary>
	/// Keeps the player in the middle of the room, away from the points and the spikes.
	/// </summary>
	static void Hover(float seconds)
	{
		for (float t = 0f; t < seconds && Player != null; t += 1f / 60f)
		{
			if (Player.transform.position.y < -0.5f && Player.velocity.y < 0f)
			{
				TapEmpty();
			}
			else
			{
				Host.Frame();
			}
		}
	}

	[Fact]
	public void TheCrusherClosesInOnlyWhileUnlockedAndEachScorePushesItBack()
	{
		OpenGame();
		float startGap = Gap();
		Host.Run(1f);
		Assert.Equal(startGap, Gap(), 3);

		TapEmpty();
		Hover(3f);
		float closedGap = Gap();
		Assert.True(closedGap < startGap - 0.5f);

		PlayTo(1);
		Assert.True(Gap() > closedGap);

		Hover(20f);
		Assert.Null(Player);
		Assert.True(Gap() < 1f);
		Die();
		Assert.Equal(GameHandler.State.GameOver, Handler.state);
		Assert.Equal(1, Handler.Score);
	}
}
