// The player's side of the engine: runs frames of 1/60 s and turns each command into what a
// touch, a tilt or a key would do in the running scene.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Player
{
	public const float FrameTime = 1f / 60f;

	/// <summary>Opens the game on its first scene, with a fixed random seed so runs repeat.</summary>
	public static void Start()
	{
		Scenes.Register();
		UnityEngine.Random.InitState(1);
		Application.LoadLevel(Scenes.First);
		Engine.Frame(FrameTime);
	}

	public static void Wait(float seconds)
	{
		for (int i = 0; i < Mathf.RoundToInt(seconds / FrameTime); i++) Engine.Frame(FrameTime);
	}

	static GameObject Active(string name)
	{
		GameObject g = GameObject.Find(name);
		if (g == null) throw new ArgumentException("no active object named " + name);
		return g;
	}

	static object Arg(string s)
	{
		if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
		if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
		return s;
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>Runs one command line; what `show` prints is returned.</summary>
	public static string Do(string line)
	{
		string[] w = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
		switch (w[0])
		{
			case "tap":
				Active(w[1]).SendMessage(w[2], w.Length > 3 ? Arg(w[3]) : null);
				Wait(0.1f);
				break;
			case "slide":
				Active(w[1]).GetComponent<Slider>().value = Number(w[2]);
				break;
			case "press":
				foreach (IPointerDownHandler h in Active(w[1]).GetComponents<IPointerDownHandler>()) h.OnPointerDown(new PointerEventData());
				break;
			case "release":
				foreach (IPointerUpHandler h in Active(w[1]).GetComponents<IPointerUpHandler>()) h.OnPointerUp(new PointerEventData());
				break;
			case "tilt":
				Input.acceleration = new Vector3(Number(w[1]), 0f, 0f);
				break;
			case "key":
				Engine.KeysHeld.Add(Enum.Parse<KeyCode>(w[1]));
				Wait(0.1f);
				break;
			case "wait":
				Wait(Number(w[1]));
				break;
			case "add":
				Type t = typeof(GameData).Assembly.GetType(w[1]) ?? throw new ArgumentException("no script named " + w[1]);
				new GameObject(w[1]).AddComponent(t);
				Wait(0.1f);
				break;
			case "show":
				return w.Length > 1 ? Show(w[1]) : Show();
			default:
				throw new ArgumentException("unknown command " + w[0]);
		}
		return "";
	}

	/// <summary>The scene's name, its active panels, the graphics quality and fog, the active cameras, every active text with what it says, and the saved prefs.</summary>
	public static string Show()
	{
		var live = Engine.Objects.Where(g => g.activeInHierarchy).ToArray();
		string panels = string.Join(" ", live.Where(g => g.name.StartsWith("Panel")).Select(g => g.name));
		var texts = live.SelectMany(g => g.GetComponents<Text>().Select(t => g.name + ": " + t.text)
			.Concat(g.GetComponents<TextMesh>().Select(t => g.name + ": " + t.text)));
		var prefs = Engine.SavedPrefs.Select(p => p.Key + " = " + Convert.ToString(p.Value, CultureInfo.InvariantCulture));
		string cameras = string.Join(" ", live.Where(g => g.GetComponents<Camera>().Any(c => c.enabled)).Select(g => g.name));
		return "scene: " + Application.loadedLevelName + "\npanels: " + panels
			+ "\ngraphics: " + QualitySettings.names[QualitySettings.GetQualityLevel()] + ", fog " + (RenderSettings.fog ? "on" : "off")
			+ "\ncameras: " + cameras + string.Concat(texts.Select(t => "\n  " + t))
			+ "\nprefs:" + string.Concat(prefs.Select(p => "\n  " + p));
	}

	/// <summary>The first live object of that name, active or not: where it is and what its engine components show or play.</summary>
	public static string Show(string name)
	{
		GameObject g = Engine.Objects.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object named " + name);
		string shown = g.name + ": " + (g.activeInHierarchy ? "active" : "inactive") + " at " + g.transform.position;
		foreach (Component c in g.GetComponents<Component>())
		{
			string line = c switch
			{
				Text t => "Text: " + t.text,
				TextMesh t => "TextMesh: " + t.text,
				Slider s => "Slider: " + s.value.ToString(CultureInfo.InvariantCulture),
				Image i => "Image: sprite " + (i.sprite != null ? i.sprite.name : "none") + ", " + i.color,
				SpriteRenderer r => "SpriteRenderer: " + r.color,
				AudioSource a => "AudioSource: clip " + (a.clip != null ? a.clip.name : "none") + (a.isPlaying ? ", playing" : ", not playing")
					+ string.Format(CultureInfo.InvariantCulture, ", volume {0:0.##}, pitch {1:0.##}", a.volume, a.pitch)
					+ ", last started " + (a.lastPlayed != null ? a.lastPlayed.name : "none"),
				Camera cam => "Camera: " + (cam.enabled ? "on" : "off"),
				Animation a => "Animation: " + a.state,
				Animator a => "Animator: " + a.state,
				CanvasGroup cg => "CanvasGroup: alpha " + cg.alpha.ToString(CultureInfo.InvariantCulture),
				_ => null
			};
			if (line != null) shown += "\n  " + line;
		}
		return shown;
	}
}
