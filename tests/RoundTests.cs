using UnityEngine;
using Xunit;

public class RoundTests : Game
{
	[Fact]
	public void ARoundScoresAlternatePointsEndsInDeathAndRestartsByTap()
	{
		OpenGame();
		Assert.Equal(GameHandler.State.MainMenu, Handler.state);
		TapEmpty();
		Assert.Equal(GameHandler.State.Playing, Handler.state);

		Assert.Equal(new[] { "TopPoint", "BottomPoint" }, PlayTo(2));
		Die();

		Assert.Equal(GameHandler.State.GameOver, Handler.state);
		Assert.Equal(2, Handler.Highscore);
		Assert.Equal("2", Label("ScoreLabel"));
		Assert.Equal("BEST 2", Label("BestLabel"));

		TapEmpty();
		Host.Run(0.2f);
		Assert.Equal(GameHandler.State.MainMenu, Handler.state);
		Assert.Equal(0, Handler.Score);
	}
}
