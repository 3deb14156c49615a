using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh install on the example's scenes and drives them with the
/// example's commands; a script that throws fails the test.
/// </summary>
public abstract class Play : IDisposable
{
	protected Play()
	{
		Engine.Reset();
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

	protected static void Do(params string[] commands)
	{
		foreach (string c in commands) Player.Do(c);
	}

	protected static GameObject Obj(string name) { return Engine.Objects.First(g => g.name == name); }
	protected static T Get<T>(string name) { return Obj(name).GetComponent<T>(); }
	protected static string Label(string name) { return Get<Text>(name).text; }
	protected static bool Shown(string name) { return Obj(name).activeInHierarchy; }
	protected static int Pref(string key) { return PlayerPrefs.GetInt(key); }
}
