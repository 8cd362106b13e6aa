using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds a scene of the start on a fresh engine and prefs file, and feeds it the start's own commands.
static class Play
{
	public static List<string> Log = new List<string>();

	public static void Scene(string name, GameType type = GameType.Classic)
	{
		Host.Reset();
		Scenes.Install();
		Host.PlayerPrefsPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Scenes.gameType = type;
		Log = new List<string>();
		Host.Output = Log.Add;
		Host.LoadScene(name);
	}

	public static void Do(params string[] lines) { foreach (string l in lines) Program.Run(l); }

	public static bool Saw(string text) { return Log.Exists(l => l.Contains(text)); }
}
