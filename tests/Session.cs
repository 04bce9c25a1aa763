using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh start of the game in the player, with its own PlayerPrefs file.
static class Session
{
	public static void Start(params (string key, int value)[] prefs)
	{
		Engine.Reset();
		Prime31.Billing.Reset();
		PlayerPrefs.path = Path.GetTempFileName();
		PlayerPrefs.Reload();
		PlayerPrefs.DeleteAll();
		foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
		Player.loaded = false;
		Play.mute = false;
		Level.idx = Level.puzzleidx = Level.game = 0;
		Tutorial.fromHome = Tutorial.hasTutorial = false;
		Main.wild = Main.victory = false;
		Main.score = Main.missedStars = 0;
		Tile.selected = null;
		Tile.swap = null;
		UnityEngine.Random.seed = 7;
		Screen.width = 480;
		Screen.height = 800;
		Program.Start();
	}

	public static string Run(params string[] commands) => string.Concat(commands.Select(Program.Run));

	public static Drawn Find(string label) => GUI.drawn.FirstOrDefault(d => d.label == label);

	public static void Tap(string label)
	{
		Drawn d = Find(label);
		Assert.True(d != null, label + " is not on the screen:\n" + Program.Print());
		Run($"tap {d.center.x} {d.center.y}");
	}
}
