// Themes: every fifth point moves to the next theme and the colourers fade to its colours.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ThemeTests : Game
{
	/// <summary>
	/// OpenGame has to run first, because the handler belongs to the running game.
	/// </summary>
	static ThemeHandler Themes
	{
		get { return Handler.themeHandler; }
	}

	static Color Background
	{
		get { return Camera.main.backgroundColor; }
	}

	/// <summary>
	/// Only whole frames advance, so time can pass the mark by up to one frame.
	/// </summary>
	static void RunUntil(float time)
	{
		while (Time.time < time)
		{
			Host.Frame();
		}
	}

	[Fact]
	public void EveryFifthPointChangesTheThemeAndTheColorersFadeWithinAFifthOfASecond()
	{
		OpenGame();
		ThemeHandler.Theme first = Themes.Themes[0];
		ThemeHandler.Theme second = Themes.Themes[1];
		Assert.Equal(first.Color1, Background);

		float fifthPointTime = -1f;
		// The fade is measured from the frame in which the score reaches 5.
		System.Action<int> scored = score => { if (score == 5) fifthPointTime = Time.time; };
		Handler.ScoreChanged += scored;
		TapEmpty();
		Assert.Equal(4, PlayTo(4).Count);
		Assert.Equal(first.Color1, Background);
		Assert.Equal(first.Color2, Handler.topPoint.Color);

		PlayTo(5);
		Assert.Equal(5, Handler.Score);
		Assert.Equal(1, Themes.ThemeIndex);
		// Halfway through the fade the background lies strictly between the two themes' colours.
		RunUntil(fifthPointTime + 0.1f);
		Assert.NotEqual(first.Color1, Background);
		Assert.NotEqual(second.Color1, Background);

		// The extra frame makes sure the frame that applies the final colour has run after the 0.2
		// s fade.
		RunUntil(fifthPointTime + 0.2f + Host.FrameTime);
		Assert.Equal(second.Color1, Background);
		Assert.Equal(second.Color1, Handler.scoreTextMesh.color);
		Assert.Equal(second.Color2, Handler.topPoint.Color);
		Assert.Equal(second.Color2, Handler.bottomPoint.Color);
	}

	[Fact]
	public void TheThemeIndexWrapsAroundTheListAndTheSameIndexChangesNothing()
	{
		OpenGame();
		List<ThemeHandler.Theme> changes = new List<ThemeHandler.Theme>();
		System.Action<ThemeHandler.Theme> changed = theme => changes.Add(theme);
		Themes.Changed += changed;
		try
		{
			// Setting the current index, or repeating 2, raises no event, so only one change is
			// recorded.
			Themes.ThemeIndex = 0;
			Themes.ThemeIndex = 2;
			Themes.ThemeIndex = 2;
			Host.Run(0.3f);
			Assert.Equal(new[] { Themes.Themes[2] }, changes);
			Assert.Equal(Themes.Themes[2].Color1, Background);

			// An index past the end of the list wraps to the start, so it selects Themes[0] at
			// once.
			Themes.ThemeIndex = 3;
			Assert.Same(Themes.Themes[0], Themes.CurrentTheme);
			Host.Run(0.3f);
			Assert.Equal(new[] { Themes.Themes[2], Themes.Themes[0] }, changes);
			Assert.Equal(Themes.Themes[0].Color1, Background);
		}
		finally
		{
			Themes.Changed -= changed;
		}
	}
}
