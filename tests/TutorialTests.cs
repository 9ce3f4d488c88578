using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TutorialTests : Game
{
	[Fact]
	public void FirstLaunchRunsTheTutorialUntilARoundScoresFour()
	{
		Launch();
		Assert.True(IsShown("Tutorial"));
		Assert.False(IsShown("MainMenu"));

		TapEmpty();
		Assert.Equal(new[] { "TopPoint", "BottomPoint", "TopPoint", "BottomPoint" }, PlayTo(4));
		Die();
		Assert.True(Handler.TutorialCompleted);

		TapEmpty();
		Host.Run(0.5f);
		Assert.True(IsShown("MainMenu"));
		Assert.False(IsShown("Tutorial"));
	}

	[Fact]
	public void TheTutorialButtonRunsTheTutorialAgainOnce()
	{
		OpenGame();
		Tap("TutorialButton");
		Host.Run(0.5f);
		Assert.Equal("GameScene", SceneName);
		Assert.True(IsShown("Tutorial"));
		Assert.False(IsShown("MainMenu"));
		Assert.False(GameHandler.RunTutorialOnLoad);

		// The tutorial was completed before: the next load shows the main menu again.
		TapEmpty();
		DieAtTheCeiling();
		Assert.Equal(GameHandler.State.GameOver, Handler.state);
		TapEmpty();
		Host.Run(0.5f);
		Assert.True(IsShown("MainMenu"));
		Assert.False(IsShown("Tutorial"));
	}

	[Fact]
	public void TimeFreezesLowForTheFirstFourJumpsAndTheFourthBringsTheFirstPoint()
	{
		Launch();
		TapEmpty();
		for (int jump = 1; jump <= 3; jump++)
		{
			Host.Run(2f);
			float frozenHeight = Player.transform.position.y;
			Assert.True(frozenHeight < -1.3f);
			Assert.Equal(0f, Time.timeScale, 3);
			Assert.True(IsShown("TutorialHand"));
			// Before the fourth jump no point comes, though a round without the tutorial shows
			// one 1.3 s after the start.
			Assert.False(Handler.topPoint.gameObject.activeSelf);
			Host.Run(0.5f);
			Assert.Equal(frozenHeight, Player.transform.position.y, 3);

			TapEmpty();
			Assert.Equal(1f, Time.timeScale);
			Host.Run(0.2f);
			Assert.True(Player.transform.position.y > frozenHeight);
			Assert.False(IsShown("TutorialHand"));
		}

		// After the fourth jump a fall no longer freezes time.
		for (int i = 0; i < 60 && !(Player.transform.position.y < -1.5f && Player.velocity.y < 0); i++)
		{
			Host.Frame();
		}
		Assert.True(Player.transform.position.y < -1.5f);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Handler.topPoint.gameObject.activeSelf);

		// The first point comes 1.14 s after the fourth jump, with the arrow, and time slows down.
		TapEmpty();
		Host.Run(0.8f);
		Assert.Equal(Point.State.Available, Handler.topPoint.CurrentState);
		Assert.True(Handler.topPoint.gameObject.activeSelf);
		Assert.True(IsShown("TutorialArrow"));
		Host.Run(0.5f);
		Assert.Equal(0f, Time.timeScale, 3);
	}

	[Fact]
	public void ARoundThatDiesAtThreeEndsTheTutorialScreenButNotTheTutorial()
	{
		PlayerPrefs.SetInt("TUTORIALCOMPLETED", 0);
		SceneManager.LoadScene("GameScene");
		Host.Run(0.5f);
		TapEmpty();
		Assert.Equal(3, PlayTo(3).Count);
		Host.Frame();
		Assert.False(IsShown("Tutorial"));
		Assert.False(Handler.crusher.locked);

		DieAtTheCeiling();
		Assert.Equal(3, Handler.Highscore);
		Assert.False(Handler.TutorialCompleted);
		TapEmpty();
		Host.Run(0.5f);
		Assert.True(IsShown("Tutorial"));
		Assert.False(IsShown("MainMenu"));
	}
}
