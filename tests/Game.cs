// Test helpers: each test starts from a reset host with a fresh PERSISTENT_DATA_PATH and cleared
// PlayerPrefs, and drives the example's scenes with the host's taps and frames.
using System;
using System.Collections.Generic;
using System.IO;
using Heyzap;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Game
{
	static bool _registered;

	protected Game()
	{
		string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
		Host.Reset();
		if (!_registered)
		{
			_registered = true;
			Scenes.Register();
		}
	}

	protected static GameHandler Handler { get { return Scenes.Game; } }
	protected static string SceneName { get { return SceneManager.GetActiveScene().name; } }

	/// <summary>
	/// Starts the program as the engine would and waits for the game scene.
	/// </summary>
	protected static void Launch()
	{
		SceneManager.LoadScene("InitializationScene");
		Host.Run(2.5f);
	}

	/// <summary>
	/// Loads the game scene with the tutorial already done, the main menu showing.
	/// </summary>
	protected static void OpenGame()
	{
		PlayerPrefs.SetInt("TUTORIALCOMPLETED", 1);
		SceneManager.LoadScene("GameScene");
		Host.Run(0.5f);
	}

	protected static void TapEmpty()
	{
		Host.Tap(new Vector2(360, 1000));
	}

	protected static void Tap(string objectName)
	{
		GameObject target = GameObject.Find(objectName);
		Assert.True(target != null, "no active object " + objectName);
		Host.Tap(Camera.main.WorldToScreenPoint(target.transform.position));
	}

	protected static Player Player
	{
		get
		{
			GameObject playerObject = GameObject.FindWithTag("Player");
			return playerObject == null ? null : playerObject.GetComponent<Player>();
		}
	}

	protected static bool IsShown(string objectName)
	{
		return GameObject.Find(objectName) != null;
	}

	protected static string Label(string objectName)
	{
		return GameObject.Find(objectName).GetComponent<UnityEngine.UI.Text>().text;
	}

	/// <summary>
	/// Taps as a player would to reach each point in turn until the score is reached (or the round
	/// ends); returns the points in the order they were scored.
	/// </summary>
	protected static List<string> PlayTo(int score)
	{
		const float maxSeconds = 60f;
		List<string> scored = new List<string>();
		GameHandler game = Handler;
		float previousHeight = float.NaN;
		for (float t = 0f; t < maxSeconds && game.Score < score && Player != null; t += 0.05f)
		{
			Point target = game.topPoint.CurrentState == Point.State.Available && game.topPoint.gameObject.activeSelf ? game.topPoint
				: game.bottomPoint.CurrentState == Point.State.Available && game.bottomPoint.gameObject.activeSelf ? game.bottomPoint : null;
			float height = Player.transform.position.y;
			bool rising = height > previousHeight + 0.01f;
			bool tap = Time.timeScale < 0.05f ? target != game.bottomPoint || height < -2f
				: target == game.topPoint ? height < 1.6f && !rising
				: target == game.bottomPoint ? height < -2.55f
				: height < -0.8f && !rising;
			previousHeight = height;
			int before = game.Score;
			if (tap)
			{
				TapEmpty();
				Host.Run(0.05f - 2f / 60f);
			}
			else
			{
				Host.Run(0.05f);
			}
			if (game.Score > before)
			{
				scored.Add(target.name);
			}
		}
		return scored;
	}

	/// <summary>
	/// Stops tapping until the player falls into the floor spikes and the game-over panel shows.
	/// </summary>
	protected static void Die()
	{
		for (int i = 0; i < 600 && Handler.state != GameHandler.State.GameOver; i++)
		{
			Host.Frame();
		}
		Host.Run(1.5f);
	}

	/// <summary>
	/// Keeps jumping into the ceiling spikes, so the round ends before the next point.
	/// </summary>
	protected static void DieAtTheCeiling()
	{
		for (int i = 0; i < 100 && Player != null; i++)
		{
			TapEmpty();
			Host.Run(0.05f);
		}
		Die();
	}

	/// <summary>
	/// As the launch does: the ad network's listeners, an ad of each kind ready, no banner. AdsHelper's
	/// flags are static: only an answer of the network (or DestroyBannerAd) clears them.
	/// </summary>
	protected static void ReadyAds()
	{
		AdsHelper.InitializeWithManualFetching("test");
		HZInterstitialAd.Fetch();
		HZIncentivizedAd.Fetch();
		AdsHelper.DestroyBannerAd();
	}

	/// <summary>
	/// Runs the action with standard output captured and returns what was printed.
	/// </summary>
	protected static string Printed(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}
}
