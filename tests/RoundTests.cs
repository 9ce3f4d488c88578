/*
 * Plays one round from the menu to game over and back, checking the score, best score and labels.
 * It also checks that a particle behaviour can remove itself while the particle is updating.
 */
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

	/// <summary>
	/// Takes itself off its particle on its first update, as a finished effect would.
	/// </summary>
	class OneUpdateBehaviour : SimpleParticleBehaviour
	{
		public int Updates;

		public override void Update()
		{
			Updates++;
			// Each behaviour removes itself during the particle's own update; if both are still
			// updated exactly once, the loop copes with the change.
			particle.RemoveBehaviour(this);
		}
	}

	[Fact]
	public void AParticleBehaviourMayTakeItselfOffWhileTheParticleUpdates()
	{
		SimpleParticle particle = SimpleParticle.Create(Vector3.zero, 1f);
		OneUpdateBehaviour first = new OneUpdateBehaviour();
		OneUpdateBehaviour second = new OneUpdateBehaviour();
		particle.AddBehaviour(first);
		particle.AddBehaviour(second);
		string printed = Printed(() => Host.Run(0.1f));
		// Any exception in those frames is looked for as the word Exception in the printed output.
		Assert.DoesNotContain("Exception", printed);
		Assert.Equal(1, first.Updates);
		Assert.Equal(1, second.Updates);
	}
}
