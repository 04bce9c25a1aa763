// The player: loads Home, then runs the typed commands (stdin, or a file given as argument)
// on the engine stand-in. Coordinates are the screen's, origin top-left, in commands and print.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

static class Program
{
	/// <summary>
	/// Reads commands until the input ends or a command quits the application. The prefs are
	/// written only after the loop, so a run that is killed does not save them.
	/// </summary>
	static int Main(string[] args)
	{
		// Without PLAYER_PREFS, every run shares one fixed file in the temp folder.
		PlayerPrefs.path = Environment.GetEnvironmentVariable("PLAYER_PREFS") ?? Path.Combine(Path.GetTempPath(), "smiles-prefs.txt");
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		Start();
		string line;
		while (!Application.quit && (line = input.ReadLine()) != null)
		{
			// A malformed command prints the usage line and the loop goes on; other exceptions are
			// not caught here.
			try { Console.Write(Run(line)); }
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				Console.WriteLine("? " + line.Trim() + ": tap X Y, drag X1 Y1 X2 Y2, key NAME, shake, turn, wait SECONDS, screen, quit");
			}
		}
		PlayerPrefs.Save();
		return 0;
	}

	public static void Start()
	{
		Scenes.Install();
		Application.LoadLevel("Home");
		Engine.Frame();
		Engine.Frame();
	}

	/// <summary>
	/// Uses the invariant culture, so "0.5" parses the same in any locale; a bad number throws
	/// FormatException, which Main reports with the usage line.
	/// </summary>
	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	// One command; what it prints.
	public static string Run(string line)
	{
		// Runs of spaces are dropped, so "tap  10 20" works; a missing argument throws
		// IndexOutOfRangeException at w[n], which Main also catches.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		switch (w[0])
		{
			case "tap":
				Press(F(w[1]), F(w[2]));
				Release();
				break;
			case "drag":
				float x1 = F(w[1]), y1 = F(w[2]), x2 = F(w[3]), y2 = F(w[4]);
				Press(x1, y1);
				// Ten steps, one frame each, from the press point to the end point: from 0,0 to
				// 100,50, step 3 is at 30,15 and step 10 lands on the end.
				for (int i = 1; i <= 10; i++) Hold(x1 + (x2 - x1) * i / 10, y1 + (y2 - y1) * i / 10);
				for (int i = 0; i < 4; i++) Hold(x2, y2);
				Release();
				break;
			case "key":
				// Key names match KeyCode without regard to case, so "escape" works; an unknown
				// name throws ArgumentException.
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
				Engine.Frame();
				break;
			case "shake":
				// The strong acceleration lasts 0.2 s of play and then goes back to zero, so later
				// frames see no shake.
				Input.acceleration = new Vector3(2, 2, 0);
				Engine.Run(0.2f);
				Input.acceleration = Vector3.zero;
				break;
			case "turn":
				(Screen.width, Screen.height) = (Screen.height, Screen.width);
				// The swap above turns portrait into landscape or back; Main and Tutorial compare
				// the screen's sides with their stored portrait flag on Update and lay themselves
				// out again.
				Engine.Frame();
				break;
			case "wait":
				Engine.Run(F(w[1]));
				break;
			// screen is the only command that returns text; all the others return an empty string.
			case "screen":
				return Print();
			case "quit":
				Application.Quit();
				break;
			default:
				throw new FormatException();
		}
		return "";
	}

	static void Press(float x, float y) => Hold(x, y);
	static void Hold(float x, float y)
	{
		// Commands use a top-left origin and Input uses a bottom-left one, so y is flipped: on a
		// 480-high screen, y 100 becomes 380.
		Input.SetMouse(x, Screen.height - y, true);
		Engine.Frame();
	}
	static void Release()
	{
		// Lets go where the last press or hold left the pointer, so a drag releases at its end
		// point.
		Input.SetMouse(Input.mousePosition.x, Input.mousePosition.y, false);
		Engine.Frame();
		Engine.Frame();
	}

	// The scene, what the GUI drew in the last frame, and the board's tiles.
	public static string Print()
	{
		var o = new StringWriter();
		o.WriteLine($"scene {Application.loadedLevelName} {Screen.width}x{Screen.height}");
		foreach (Drawn d in GUI.drawn) o.WriteLine("  " + d);
		// Tiles print only while Main.entity is alive and its object carries the loaded scene's
		// name, which is how Scenes.Build names a scene's object.
		global::Main board = global::Main.entity;
		if (board && board.tiles != null && Application.loadedLevelName == board.gameObject.name)
			foreach (Tile t in board.tiles.Where(t => !t.HasNoTile() && t.getGameObject().activeInHierarchy).OrderByDescending(t => t.y).ThenBy(t => t.x))
			{
				Vector3 p = t.pos;
				// The quads come in the order (0,1), (1,1), (0,0), (1,0), with second index 1
				// first, just as tiles print from the highest y down.
				string quads = string.Join(" ", new[] { (0, 1), (1, 1), (0, 0), (1, 0) }.Select(q => Quad(t[q.Item1, q.Item2])));
				// A type past TYPE.names prints as "?". The position is rounded and flipped to a
				// top-left origin, so world y 380 on a 480-high screen prints as 100.
				o.WriteLine($"  tile {t.x},{t.y} {(t.type < TYPE.names.Length ? TYPE.names[t.type] : "?")}({t.type}) at {Mathf.RoundToInt(p.x)} {Mathf.RoundToInt(Screen.height - p.y)}: {quads}");
			}
		return o.ToString();
	}

	static string Quad(Quad q) => q.id == 0 ? "eye" : q.id == 1 ? "curve" + q.z : "-";
}
