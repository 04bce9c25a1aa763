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
		// Each start gets its own temporary file, so prefs from one test never reach the next. The
		// path must be set before Reload, and DeleteAll then leaves it empty before the given
		// prefs are written.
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
		// A fixed seed makes the boards come out the same on every run.
		UnityEngine.Random.seed = 7;
		// Tap coordinates and Board.Cell depend on this 480 by 800 screen.
		Screen.width = 480;
		Screen.height = 800;
		Program.Start();
	}

	// The player started again on the same PlayerPrefs file.
	public static void Restart()
	{
		// Saves first, because Reload then reads the file back and would otherwise drop values
		// that were never written.
		PlayerPrefs.Save();
		Engine.Reset();
		Prime31.Billing.Reset();
		PlayerPrefs.Reload();
		Player.loaded = false;
		Play.mute = false;
		Program.Start();
	}

	// Commands as the player takes them; a script that throws fails the test.
	public static string Run(params string[] commands)
	{
		// Commands run in order and their output is joined. Errors are checked only after the last
		// command.
		string printed = string.Concat(commands.Select(Program.Run));
		Assert.Empty(Engine.errors);
		return printed;
	}

	// Home's level list, as Play opens it once a level is won.
	public static void OpenList(params (string, int)[] prefs)
	{
		Start(prefs);
		Run("wait 3");
		Tap("Home/Home_0");
	}

	public static Drawn Find(string label, string kind = null) => GUI.drawn.FirstOrDefault(d => d.label == label && (kind == null || d.kind == kind));

	public static void Tap(string label, string kind = null)
	{
		Drawn d = Find(label, kind);
		// The failure message prints the current screen to show what was drawn instead.
		Assert.True(d != null, label + " is not on the screen:\n" + Program.Print());
		Run($"tap {d.center.x} {d.center.y}");
	}
}

// The Main scene on one level, as Home's level list starts it.
static class Board
{
	public static Game Open(int index, int game = 0, params (string key, int value)[] prefs)
	{
		Session.Start(prefs);
		Level.game = game;
		// Game 1 takes its index from puzzleidx; every other game uses idx.
		if (game == 1) Level.puzzleidx = index;
		else Level.idx = index;
		Load.Scene("Main");
		Session.Run("wait 3.5", "tap 5 5", "wait 3");
		return (Game)Main.entity;
	}

	public static Tile At(int x, int y) => Main.entity.GetTileFromRef(x, y);

	// Where a cell is in the player's coordinates.
	public static string Cell(int x, int y)
	{
		Vector3 p = Main.entity.CellPosition(x, y);
		// The player's y is flipped against the screen height, so with 800 a cell at y 100 is
		// tapped at 700.
		return $"{p.x} {Screen.height - p.y}";
	}

	// A face in the order top-left top-right bottom-left bottom-right: eye, - or c and a rotation.
	public static Tile Face(int x, int y, string face)
	{
		Tile t = At(x, y);
		string[] q = face.Split(' ');
		// These are (x, y) quad indices in the face's order, with y 1 as the top row.
		int[,] at = { { 0, 1 }, { 1, 1 }, { 0, 0 }, { 1, 0 } };
		for (int n = 0; n < 4; n++)
		{
			Quad quad = t[at[n, 0], at[n, 1]];
			// "eye" gives id 0 and "-" gives id 2. Anything else gives id 1, and its rotation is
			// read after the first character, so "c3" gives z 3.
			quad.id = q[n] == "eye" ? 0 : q[n] == "-" ? 2 : 1;
			if (quad.id == 1) quad.z = int.Parse(q[n].Substring(1));
		}
		// Eyes and curves are recounted after the ids change.
		t.SetEyes();
		t.SetCurves();
		return t;
	}

	// Moves as "x,y>x,y" (a drag) or "x,y" (a tap), each followed by a second of play.
	public static void Play(string moves)
	{
		foreach (string move in moves.Split(' '))
		{
			int[] c = move.Split(',', '>').Select(int.Parse).ToArray();
			// Two numbers make a tap and four make a drag.
			Session.Run(c.Length == 2 ? "tap " + Cell(c[0], c[1]) : $"drag {Cell(c[0], c[1])} {Cell(c[2], c[3])}", "wait 1");
		}
	}

	public static void Blank()
	{
		foreach (Tile t in Main.entity.tiles) if (!t.HasNoTile()) Face(t.x, t.y, "- - - -");
	}

	// Every tile that has no face gets one, so that the board has moves again.
	public static void Refill()
	{
		foreach (Tile t in Main.entity.tiles) if (!t.HasNoTile() && t.eyes + t.curves == 0) t.AddFace(false);
	}

	/// <summary>
	/// Only non-public instance fields are reached. A wrong name makes GetField return null, so the
	/// call throws.
	/// </summary>
	public static T Get<T>(object o, string field) =>
		(T)o.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);
	public static void Set(object o, string field, object value) =>
		o.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(o, value);
}

static class Sound
{
	// What the game's sound effects have played.
	public static string[] Played() =>
		Engine.Objects.Where(o => o.name == "Play").SelectMany(o => o.GetComponents<AudioSource>()).SelectMany(s => s.played).ToArray();
}
