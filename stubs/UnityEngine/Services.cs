// Stand-in for Unity's static services (Time, Input, Application, PlayerPrefs, Resources, Debug,
// SceneManager, Screen, QualitySettings, RenderSettings, WWW): values the host sets, preferences
// kept in memory, prefabs the host registers, and messages written to the console.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float smoothDeltaTime;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static int frameCount;
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		/// <summary>The device's tilt; the host sets it.</summary>
		public static Vector3 acceleration;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static string loadedLevelName = "";

		/// <summary>Loads the scene at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.pendingScene = name; }

		/// <summary>
		/// Only writes the URL to the console here; Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

		/// <summary>
		/// Only writes a console line here; Unity closes the running player.
		/// </summary>
		public static void Quit() { Console.WriteLine("Application.Quit"); }
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		static T Get<T>(string key, T def) { return prefs.TryGetValue(key, out object v) && v is T t ? t : def; }

		public static int GetInt(string key, int def = 0) { return Get(key, def); }
		public static float GetFloat(string key, float def = 0f) { return Get(key, def); }
		public static string GetString(string key, string def = "") { return Get(key, def); }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public static class Resources
	{
		internal static readonly List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();

		public static Object Load(string path) { return assets.FirstOrDefault(a => a.Key == path).Value; }

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return assets.Where(a => a.Key.StartsWith(path + "/")).Select(a => a.Value).OfType<T>().ToArray();
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
		/// <summary>
		/// Draws nothing in this stub; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed size here, unlike Unity, where width and height report the actual screen or
		/// window.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public static class QualitySettings
	{
		static int level = 2;

		public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			if (index >= 0 && index < names.Length) level = index;
		}

		public static int GetQualityLevel() { return level; }
	}

	public static class RenderSettings
	{
		public static bool fog;
	}

	public class WWW
	{
		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

		/// <summary>The host's builder for a scene: it creates the scene's objects and wires their fields.</summary>
		public static void Register(string sceneName, Action build) { builders[sceneName] = build; }
	}
}
