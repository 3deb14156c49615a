// Stand-in for the PlayerPrefsX helper: bool, int and float arrays kept in PlayerPrefs as one
// comma-separated string each; a missing key gives an empty array.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
	static void Set<T>(string key, T[] values, Func<T, string> format)
	{
		PlayerPrefs.SetString(key, string.Join(",", values.Select(format)));
	}

	static T[] Get<T>(string key, Func<string, T> parse)
	{
		string s = PlayerPrefs.GetString(key, "");
		return s.Length == 0 ? new T[0] : s.Split(',').Select(parse).ToArray();
	}

	public static void SetBoolArray(string key, bool[] values) { Set(key, values, v => v ? "1" : "0"); }
	public static bool[] GetBoolArray(string key) { return Get(key, v => v == "1"); }
	public static void SetIntArray(string key, int[] values) { Set(key, values, v => v.ToString(CultureInfo.InvariantCulture)); }
	public static int[] GetIntArray(string key) { return Get(key, v => int.Parse(v, CultureInfo.InvariantCulture)); }
	public static void SetFloatArray(string key, float[] values) { Set(key, values, v => v.ToString(CultureInfo.InvariantCulture)); }
	public static float[] GetFloatArray(string key) { return Get(key, v => float.Parse(v, CultureInfo.InvariantCulture)); }
}
