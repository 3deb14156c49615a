using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game from a fresh install on the example's scenes and drives it with the
/// example's commands; a script that throws fails the test.
/// </summary>
public abstract class Play : IDisposable
{
	protected Play() : this(null) { }

	/// <summary>Starts with these preferences already saved.</summary>
	protected Play(Action saved)
	{
		Engine.Reset();
		saved?.Invoke();
		Player.Start();
	}

	public void Dispose()
	{
		Assert.Equal(0, Engine.ScriptErrors);
	}

	/// <summary>Loads a scene as the game does, and lets it start.</summary>
	protected static void Load(string scene)
	{
		Application.LoadLevel(scene);
		Player.Wait(0.1f);
	}

	/// <summary>Saves the environment and challenge as the menus do, then goes through the loading scene.</summary>
	protected static void Race(int mode, int challenge)
	{
		PlayerPrefs.SetInt(GameData.PREFS_CUR_INF_GAMEMODEID, mode);
		PlayerPrefs.SetInt(GameData.PREFS_CUR_INF_CHALLENGETYPE, challenge);
		Load(GameData.SCENE_LOADING_LEVEL);
		Player.Wait(4f);
	}

	protected static void Do(params string[] commands)
	{
		foreach (string c in commands) Player.Do(c);
	}

	/// <summary>What the commands print to the console (ads, URLs, Play Games).</summary>
	protected static string Output(params string[] commands)
	{
		TextWriter was = Console.Out;
		var w = new StringWriter();
		Console.SetOut(w);
		try { Do(commands); }
		finally { Console.SetOut(was); }
		return w.ToString();
	}

	protected static bool WaitFor(Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds * 60 && !done(); i++) Engine.Frame(Player.FrameTime);
		return done();
	}

	/// <summary>Holds the speedometer near the target, braking well above it, until done or the time is up.</summary>
	protected static bool Cruise(int target, float seconds, Func<bool> done = null)
	{
		for (float t = 0; t < seconds && !(done?.Invoke() ?? false); t += 0.1f)
			Do(Speed() < target ? "press Accel" : "release Accel", Speed() > target + 4 ? "press Brake" : "release Brake", "wait 0.1");
		Do("release Accel", "release Brake");
		return done?.Invoke() ?? true;
	}

	protected static GameObject Obj(string name) { return Engine.Objects.First(g => g.name == name); }
	protected static GameObject[] All(string tag) { return GameObject.FindGameObjectsWithTag(tag); }
	protected static T Get<T>(string name) { return Obj(name).GetComponent<T>(); }
	protected static string Label(string name) { return Get<Text>(name).text; }
	protected static bool Shown(string name) { return Obj(name).activeInHierarchy; }
	protected static int Pref(string key) { return PlayerPrefs.GetInt(key); }
	protected static GameObject Car { get { return GameObject.FindGameObjectWithTag("Player"); } }
	protected static InfRacer_GameManager Game { get { return Get<InfRacer_GameManager>("GameManager"); } }
	protected static int Speed() { return int.Parse(Get<TextMesh>("SpeedText").text); }
}
