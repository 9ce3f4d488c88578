// The host's part: what the engine's player and the phone do. Registers the scenes and assets,
// loads InitializationScene, then turns typed commands into touches and frames.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// A spot of the screen where no button lies.
	/// </summary>
	static readonly Vector2 EmptySpot = new Vector2(360, 1000);

	public static void Main()
	{
		// Register pairs each scene name with its builder, so it runs before the first LoadScene
		// asks for one by name.
		Scenes.Register();
		UnityEngine.SceneManagement.SceneManager.LoadScene("InitializationScene");
		// One frame runs before the first command is read.
		Host.Frame();

		string line;
		// Input ends on end of stream (null) or on quit; a blank line is skipped without being
		// echoed.
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			// The trimmed command is echoed, so the log shows each command above its output.
			Console.WriteLine("> " + line.Trim());
			if (words[0] == "quit")
			{
				break;
			}
			Run(words);
		}
	}

	static void Run(string[] words)
	{
		// The first word picks the command; any unknown word prints the usage line.
		switch (words[0])
		{
			case "tap":
				if (words.Length == 1)
				{
					Host.Tap(EmptySpot);
					break;
				}
				// GameObject.Find returns only active objects, so asking for a hidden button
				// reports it as missing.
				GameObject target = GameObject.Find(words[1]);
				if (target == null)
				{
					Console.WriteLine("No active object named " + words[1]);
					break;
				}
				// The object's world position goes through the main camera to screen pixels, so
				// the tap lands where the object is drawn.
				Host.Tap(Camera.main.WorldToScreenPoint(target.transform.position));
				break;

			case "drag":
				// The drag runs along screen y 900 from x 360; "drag -200" goes from (360, 900) to
				// (160, 900). Invariant culture makes "." the decimal sign on any locale.
				float dx = float.Parse(words[1], CultureInfo.InvariantCulture);
				Host.Drag(new Vector2(360, 900), new Vector2(360 + dx, 900));
				break;

			case "wait":
				Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;

			case "look":
				Look();
				break;

			default:
				Console.WriteLine("Commands: tap [NAME], drag DX, wait SECONDS, look, quit");
				break;
		}
	}

	static void Look()
	{
		Console.WriteLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		// Only the current scene's active roots are listed; within each, all panels come first,
		// then labels, then buttons.
		foreach (GameObject root in Scenes.Roots())
		{
			foreach (CanvasGroup panel in root.GetComponentsInChildren<CanvasGroup>())
			{
				Console.WriteLine("panel " + panel.name + ": alpha " + panel.alpha.ToString("0.00", CultureInfo.InvariantCulture));
			}
			foreach (Text label in root.GetComponentsInChildren<Text>())
			{
				Console.WriteLine("label " + label.name + ": " + label.text);
			}
			foreach (MenuButton button in root.GetComponentsInChildren<MenuButton>())
			{
				Console.WriteLine("button " + button.name + (button.Locked ? " (locked)" : string.Empty));
			}
		}
		// There is no player before a game starts or once Kill has destroyed it.
		GameObject player = GameObject.FindWithTag("Player");
		GameHandler game = Scenes.Game;
		if (player != null)
		{
			Player p = player.GetComponent<Player>();
			Console.WriteLine("player " + player.name + ": height " + player.transform.position.y.ToString("0.00", CultureInfo.InvariantCulture) + (p.alive ? ", alive" : ", dead"));
		}
		if (game != null)
		{
			// A point on an inactive object is left out.
			foreach (Point point in new Point[] { game.topPoint, game.bottomPoint })
			{
				if (point.gameObject.activeInHierarchy)
				{
					Console.WriteLine("point " + point.name + ": " + point.CurrentState);
				}
			}
			Console.WriteLine("game: " + game.state + ", score " + game.Score + ", coins " + Coins.Value + ", time scale " + Time.timeScale.ToString("0.00", CultureInfo.InvariantCulture) + ", volume " + AudioListener.volume);
		}
	}
}
