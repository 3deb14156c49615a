// Starts the game on the stand-in engine and plays the commands read from standard input, or
// from the file named as the first argument, one per line (see README). Exits non-zero when a
// script threw or a command could not be carried out.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		int failed = 0;
		Player.Start();
		for (string line; (line = input.ReadLine()) != null;)
		{
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			try
			{
				string shown = Player.Do(line);
				if (shown.Length > 0) Console.WriteLine(shown);
			}
			catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is NullReferenceException)
			{
				failed++;
				Console.Error.WriteLine("command failed: " + e.Message);
			}
		}
		if (Engine.ScriptErrors > 0) Console.Error.WriteLine(Engine.ScriptErrors + " script exception(s)");
		return Engine.ScriptErrors > 0 || failed > 0 ? 1 : 0;
	}
}
