// Stand-in for the engine's services: Time, Input, Debug, PlayerPrefs, Application, Screen,
// Resources and SceneManager, with only the members the scripts call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		static float _timeScale = 1f;

		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }

		public static float timeScale
		{
			get { return _timeScale; }
			set { _timeScale = value; }
		}

		internal static void Advance(float frameTime)
		{
			unscaledDeltaTime = frameTime;
			deltaTime = frameTime * _timeScale;
			time += deltaTime;
			// This grows by the fixed frame time, not by wall-clock time as in Unity, so real-time
			// waits follow the frame count.
			realtimeSinceStartup += frameTime;
		}

		internal static void Reset()
		{
			_timeScale = 1f;
			deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0f;
		}
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;

		public Touch(int fingerId, Vector2 position, TouchPhase phase)
		{
			this.fingerId = fingerId;
			this.position = position;
			this.phase = phase;
		}
	}

	/// <summary>
	/// Fed by the Host: this frame's touches; the mouse button goes down with a touch that begins.
	/// </summary>
	public static class Input
	{
		static Touch[] _touches = new Touch[0];

		public static Touch[] touches { get { return _touches; } }

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && Array.Exists(_touches, t => t.phase == TouchPhase.Began);
		}

		internal static void Set(Touch[] touches)
		{
			_touches = touches;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	/// <summary>
	/// Kept in PlayerPrefs.json in Application.persistentDataPath, written on every Set.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> _values;

		public static int GetInt(string key, int defaultValue = 0)
		{
			JsonElement value;
			return Values.TryGetValue(key, out value) && value.ValueKind == JsonValueKind.Number ? value.GetInt32() : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			JsonElement value;
			return Values.TryGetValue(key, out value) && value.ValueKind == JsonValueKind.String ? value.GetString() : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, JsonSerializer.SerializeToElement(value)); }
		public static void SetString(string key, string value) { Set(key, JsonSerializer.SerializeToElement(value)); }

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		public static void Save()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}

		internal static void Reload()
		{
			_values = null;
		}

		static void Set(string key, JsonElement value)
		{
			Values[key] = value;
			Save();
		}

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (_values == null)
				{
					_values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
						: new Dictionary<string, JsonElement>();
				}
				return _values;
			}
		}
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch,
		English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic,
		Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese,
		Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public static class Application
	{
		/// <summary>
		/// This value is only stored. Frames here run at a fixed 1/60 s whatever it holds, while
		/// Unity paces its frames by it.
		/// </summary>
		public static int targetFrameRate { get; set; }

		/// <summary>
		/// The folder named by PERSISTENT_DATA_PATH, else one under the user's local application
		/// data; created when missing.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
				{
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Assembly-CSharp");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>
		/// The machine's culture: Chinese by script or region, other languages by their English name.
		/// </summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo culture = CultureInfo.CurrentUICulture;
				if (culture.TwoLetterISOLanguageName == "zh")
				{
					return culture.Name.Contains("Hant") || culture.Name.EndsWith("TW") || culture.Name.EndsWith("HK") || culture.Name.EndsWith("MO")
						? SystemLanguage.ChineseTraditional
						: SystemLanguage.ChineseSimplified;
				}
				while (!culture.IsNeutralCulture && culture.Parent != CultureInfo.InvariantCulture)
				{
					culture = culture.Parent;
				}
				SystemLanguage language;
				return Enum.TryParse(culture.EnglishName, out language) ? language : SystemLanguage.Unknown;
			}
		}

		public static void OpenURL(string url)
		{
			// This only prints the address, whereas Unity hands it to the platform to open.
			Console.WriteLine("Application.OpenURL: " + url);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// These sizes are fixed here, whereas Unity reports the current display or window
		/// resolution.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	public class TextAsset : Object
	{
		string _text;

		public TextAsset(string text)
		{
			_text = text;
		}

		public string text { get { return _text; } }
	}

	/// <summary>
	/// Assets added by the host, then files in the Resources folder beside the program (any
	/// extension) as TextAssets.
	/// </summary>
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			foreach (KeyValuePair<string, Object> resource in Host._resources)
			{
				if (resource.Key == path && resource.Value is T)
				{
					return (T)resource.Value;
				}
			}
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			if (typeof(T).IsAssignableFrom(typeof(TextAsset)) && Directory.Exists(folder))
			{
				foreach (string file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
				{
					TextAsset asset = new TextAsset(File.ReadAllText(file));
					asset.name = Path.GetFileName(path);
					return (T)(Object)asset;
				}
			}
			return null;
		}

		public static T[] LoadAll<T>(string folderPath) where T : Object
		{
			// Only assets added by the host are found here, not the files under the Resources
			// folder that Load falls back to. Unity's LoadAll returns every asset in the folder.
			List<T> found = new List<T>();
			foreach (KeyValuePair<string, Object> resource in Host._resources)
			{
				if (resource.Key.StartsWith(folderPath + "/") && resource.Value is T)
				{
					found.Add((T)resource.Value);
				}
			}
			return found.ToArray();
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	/// <summary>
	/// A load happens at the end of the frame: every object that is not kept with DontDestroyOnLoad
	/// is destroyed and the scene's build runs.
	/// </summary>
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			Host.LoadScene(sceneName);
		}

		public static Scene GetActiveScene()
		{
			Scene scene = new Scene();
			scene.name = Host.ActiveSceneName;
			return scene;
		}
	}
}
