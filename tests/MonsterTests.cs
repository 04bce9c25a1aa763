/*
 * Plays the Main scene on chosen levels and checks how tiles of each special type act: which
 * resist taps, count down, spread, freeze or halve the clock, or turn while held, and also puzzle
 * blanks, star parties, skips and the scenes after a win. Each test opens a fresh session with
 * Board.Open. Most then blank the board and draw a Smile with Board.Face before calling
 * game.ScanSmiles directly. Private Game fields are read and written by name through Board.Get and
 * Board.Set, so renaming them breaks these tests at run time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MonsterTests
{
	static float TimeLeft(Game game) => Board.Get<float>(game, "time");

	[Fact]
	public void ChainyStaysUntilASmileUnlocksIt()
	{
		Game game = Board.Open(10);
		Tile chainy = Board.At(1, 4);
		Assert.Equal(1, chainy.type);
		// The drag and the tap both act on the type-1 tile at (1,4). Half a second later the same
		// tile is still in that cell, unturned, and the Chain sound has played.
		Session.Run($"drag {Board.Cell(1, 4)} {Board.Cell(0, 3)}", "tap " + Board.Cell(1, 4), "wait 0.5");
		Assert.Same(chainy, Board.At(1, 4));
		Assert.Equal(0, chainy.z);
		Assert.Contains("Sounds/Chain", Sound.Played());

		// Blank clears every face, so the Smile drawn next is the only one ScanSmiles can find:
		// eyes on the right of (1,4) and a curve turned 270 at the bottom-right of (2,4).
		Board.Blank();
		Board.Face(1, 4, "- eye - eye");
		Board.Face(2, 4, "- - c270 -");
		game.ScanSmiles(true, false);
		Assert.Equal(2, game.types[1]);
		Assert.NotEqual(1, chainy.type);
		Assert.Equal(2, Main.score);
		Assert.Contains("Label \"3\"", Session.Run("wait 0.2", "screen"));
	}

	[Fact]
	public void JammyDoesNotTurnOnATap()
	{
		Board.Open(12);
		Tile jammy = Board.At(0, 0);
		Assert.Equal(2, jammy.type);
		Session.Run("tap " + Board.Cell(0, 0), "wait 0.5");
		Assert.Equal(0, jammy.z);
	}

	[Fact]
	public void BoomyCountsDownBlastsAndIsDefused()
	{
		Game game = Board.Open(3);
		Tile boomy = Board.At(4, 5);
		Board.Blank();
		Assert.Equal(25, boomy.sprite.spriteId);
		// Only calls with a second argument of true are made here; four of them bring the timer to
		// 1 and the sprite id from 25 to 29.
		for (int i = 0; i < 4; i++) game.ScanSmiles(true, true);
		Assert.Equal(1, boomy.timer);
		Assert.Equal(29, boomy.sprite.spriteId);
		Board.Face(4, 5, "eye eye - -");
		Assert.Equal(47, boomy[0, 1].iris.spriteId);
		// One more such call, now with eyes drawn on the tile, sets exploTi to 2 and leaves
		// types[9] at 0.
		game.ScanSmiles(true, true);
		Assert.Equal(2, game.exploTi);
		Assert.Equal(0, game.types[9]);

		game = Board.Open(3);
		boomy = Board.At(4, 5);
		for (int i = 0; i < 4; i++) game.ScanSmiles(true, true);
		Board.Blank();
		Board.Face(3, 5, "- eye - eye");
		Board.Face(4, 5, "- - c270 -");
		// Taken into a Smile at timer 1, the tile is counted in types[9] and closeCalls and drops
		// out of the timer-1 entries of bombs, and the label falls to 2.
		game.ScanSmiles(true, false);
		Assert.Equal(1, game.types[9]);
		Assert.Equal(1, game.closeCalls);
		Assert.DoesNotContain(boomy, game.bombs.Where(b => b.timer == 1));
		Assert.Contains("Label \"2\"", Session.Run("wait 0.2", "screen"));
	}

	[Fact]
	public void WheezyAndNastySpreadAndSmilesCure()
	{
		Game game = Board.Open(6);
		int sick = game.infection.Count;
		for (int i = 0; i < 12; i++) game.ScanSmiles(true, true);
		Assert.True(game.infection.Count > sick);

		game = Board.Open(6);
		Tile wheezy = Board.At(4, 3);
		Board.Blank();
		Board.Face(3, 3, "- eye - eye");
		Board.Face(4, 3, "- - c270 -");
		// After this Smile through (4,3), the tile is no longer type 3, yet game.smiles stays 0.
		game.ScanSmiles(true, false);
		Assert.NotEqual(3, wheezy.type);
		Assert.Equal(0, game.smiles);

		// Nasty spreads after every move; a Spooky that catches it turns Nasty.
		game = Board.Open(35);
		Board.At(0, 0).SetType(4, false);
		Board.Face(0, 0, "eye eye - c90");
		// Three type-6 tiles touch the type-4 tile at (0,0). One scan turns exactly one of them,
		// which leaves two type-4 tiles in infection and spoToNas at 1.
		foreach (var (x, y) in new[] { (1, 0), (0, 1), (1, 1) }) Board.At(x, y).SetType(6, false);
		game.ScanSmiles(true, true);
		Assert.Equal(2, game.infection.Count(t => t.type == 4));
		Assert.Equal(1, Board.Get<int>(game, "spoToNas"));
	}

	[Fact]
	public void NastyRuinsASmile()
	{
		Game game = Board.Open(0);
		Board.Blank();
		Board.At(0, 0).SetType(4, false);
		Board.Face(0, 0, "- eye - eye");
		Board.Face(1, 0, "- - c270 -");
		// The Smile whose eyes sit on the type-4 tile is not counted: (0,0) keeps type 4, (1,0) is
		// left empty and the Growl sound plays.
		game.ScanSmiles(true, false);
		Assert.Equal(4, Board.At(0, 0).type);
		Assert.True(Board.At(1, 0).HasNoTile());
		Assert.Equal(0, game.smiles);
		Assert.Contains("Sounds/Growl", Sound.Played());
	}

	[Fact]
	public void ClearingWheezysWinsAndANastyWithoutBoomysFails()
	{
		Game game = Board.Open(7);
		// ToArray takes a copy, so the loop does not run over game.infection itself while SetType
		// is called on its tiles.
		foreach (Tile t in game.infection.ToArray()) t.SetType(0, false);
		Assert.True(game.GoalComplete());

		game = Board.Open(7);
		// Turning a single tile to type 4 is enough for the started level to end as a loss within
		// 1.5 seconds.
		game.infection[0].SetType(4, false);
		game.started = true;
		Session.Run("wait 1.5");
		Assert.True(game.ended);
		Assert.False(Main.victory);
	}

	[Fact]
	public void ChillyFreezesAndSpookyHalvesTheTime()
	{
		Game game = Board.Open(37);
		Board.Blank();
		Board.Face(1, 0, "eye eye - -");
		Board.Face(1, 1, "- - c90 -");
		game.ScanSmiles(true, false);
		// Refill gives the blanked tiles faces again. Without it the board has no move, and a
		// started level ends, as RuleTests.NoMoveLeftEndsTheLevel shows.
		Board.Refill();
		game.started = true;
		Assert.Equal(4f, Board.Get<float>(game, "stop"));
		Assert.Contains("Sounds/Ice", Sound.Played());
		float time = TimeLeft(game);
		Tile boomy = Board.At(3, 3);
		boomy.SetType(9, false);
		game.ScanSmiles(true, true);
		Assert.Equal(5, boomy.timer);
		// The stop field holds 4 seconds: time left has not moved after 2 seconds and has dropped
		// after 5.
		Session.Run("wait 2");
		Assert.Equal(time, TimeLeft(game));
		Session.Run("wait 3");
		Assert.True(TimeLeft(game) < time);

		game = Board.Open(17);
		Board.Blank();
		Board.Face(4, 2, "- eye - eye");
		Board.Face(5, 2, "- - c270 -");
		game.ScanSmiles(true, false);
		Assert.Equal(15f, TimeLeft(game));
	}

	[Fact]
	public void DizzyTurnsWhileHeldUnlessFrozen()
	{
		Game game = Board.Open(30);
		Tile dizzy = Board.At(0, 0);
		Session.Run($"drag {Board.Cell(0, 0)} {Board.Cell(1, 0)}", "wait 1");
		Assert.NotEqual(0, dizzy.z);

		game = Board.Open(30);
		dizzy = Board.At(0, 0);
		Board.Set(game, "stop", 10f);
		Session.Run($"drag {Board.Cell(0, 0)} {Board.Cell(1, 0)}", "wait 1");
		Assert.Equal(0, dizzy.z);
	}

	[Fact]
	public void StarsMakeAPartyAndPartySmilesCount()
	{
		Game game = Board.Open(11);
		game.started = true;
		Session.Run("wait 1.2");
		Star star = Engine.Objects.Select(o => o.GetComponent<Star>()).First(s => s);
		// The star's world position becomes a tap by flipping y through Screen.height, the same
		// conversion Board.Cell uses.
		Session.Run("wait 0.3", $"tap {star.transform.position.x} {Screen.height - star.transform.position.y}");
		Assert.Single(game.taps);
		Assert.True(star.tapped);

		Session.Run("shake");
		Assert.True(Main.wild);
		Assert.Equal(1, Board.Get<int>(game, "partyCount"));
		Board.Blank();
		Board.Face(0, 2, "- eye - eye");
		Board.Face(1, 2, "- - c270 -");
		game.ScanSmiles(true, false);
		Assert.Equal(1, game.types[10]);

		// Seven stars: a full party. A Party monster in a Smile sends a star.
		game = Board.Open(11);
		game.started = true;
		// Six taps added by hand bring the count to seven once the type-8 tile's Smile adds one
		// more. The shake then sets multiplier to 15.
		for (int i = 0; i < 6; i++) game.taps.Add(0f);
		Board.Blank();
		Board.At(0, 2).SetType(8, false);
		Board.Face(0, 2, "- eye - eye");
		Board.Face(1, 2, "- - c270 -");
		game.ScanSmiles(true, false);
		Assert.Equal(7, game.taps.Count);
		Session.Run("shake");
		Assert.Equal(15f, Board.Get<float>(game, "multiplier"), 0);
		Assert.Equal(1, Board.Get<int>(game, "roygbCount"));
	}

	[Fact]
	public void PuzzleSmilesLeaveEmptyCells()
	{
		Game game = Board.Open(0, 1);
		Assert.Equal(5, game.current.mode);
		int blanks = game.blanks;
		Board.Blank();
		Board.Face(1, 0, "- eye - eye");
		Board.Face(2, 0, "- - c270 -");
		game.ScanSmiles(true, false);
		Assert.True(Board.At(1, 0).HasNoTile());
		Assert.True(Board.At(2, 0).HasNoTile());
		Assert.Equal(blanks + 2, game.blanks);
		// The expected score is minus the number of the 15 cells that still hold a tile. For
		// example, with 5 blanks before the Smile it would be -(15 - 5 - 2) = -8.
		Assert.Equal(-(15 - blanks - 2), Main.score);
	}

	[Fact]
	public void EnoughStarsUnlockAPuzzle()
	{
		foreach (string answer in new[] { "Yes", "No" })
		{
			Game game = Board.Open(4, 0, ("L0", 1), ("L1", 1), ("L2", 1), ("L3", 1));
			game.smiles = 4;
			game.started = true;
			game.GoalComplete();
			Session.Run("wait 1");
			Session.Tap("Arrow");
			Session.Run("wait 10");
			// After the win, max[1] reads 0, whereas a fresh start with no prefs reads -1 (see
			// StartTests). The unlock popup follows, and its answer picks scene TP or T5.
			Assert.Equal(0, Player.max[1]);
			Session.Tap("Menu/M_2");
			Assert.Contains("Label \"Puzzle Unlocked!\"", Session.Run("wait 1", "screen"));
			Session.Tap(answer);
			Assert.StartsWith(answer == "Yes" ? "scene TP" : "scene T5", Session.Run("wait 1", "screen"));
		}
	}

	[Fact]
	public void TenSecondMode()
	{
		Game game = Board.Open(35);
		Assert.Equal(10f, TimeLeft(game));
		game.started = true;
		Session.Run("wait 9");
		Assert.False(game.ended);
		Session.Run("wait 2.5");
		Assert.True(game.ended);
	}

	[Fact]
	public void SkipBurstsEveryTileAndOpensTheNextLevel()
	{
		Game game = Board.Open(13);
		Tile[] tiles = game.tiles;
		Session.Run("key Escape");
		Session.Tap("Menu/M_3");
		Session.Run("wait 0.5");
		// A fresh start has 5 skips, so one skip leaves 4 and writes that to SK. The level's L13
		// key is set to 0.
		Assert.Equal(4, Player.skips);
		Assert.Equal(4, PlayerPrefs.GetInt("SK"));
		Assert.Equal(0, PlayerPrefs.GetInt("L13", -1));
		Session.Run("wait 8");
		Assert.All(tiles, t => Assert.True(t.HasNoTile()));
		// Level.idx runs one past the level on screen (opening index 12 below reads 13). So once
		// the skip loads the next level, idx reads 15 and a new tiles array is built.
		Assert.Equal(15, Level.idx);
		Assert.NotSame(tiles, game.tiles);

		game = Board.Open(12, 0, ("SK", 0));
		Session.Run("key Escape");
		Session.Tap("Menu/M_3");
		Session.Run("wait 1");
		// With SK at 0, the skip asks Billing for the 3skip item, stays on the level and leaves
		// time stopped.
		Assert.Contains("3skip", Prime31.Billing.asked);
		Assert.Equal(0, Player.skips);
		Assert.Equal(13, Level.idx);
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void AfterALevelComeBuyDXAndThanks()
	{
		foreach (var (index, scene) in new[] { (14, "BuyDX"), (59, "Thanks") })
		{
			Game game = Board.Open(index);
			game.smiles = game.current.goal;
			game.infection.Clear();
			game.started = true;
			game.GoalComplete();
			Session.Run("wait 1");
			Session.Tap("Arrow");
			Session.Run("wait 10");
			Session.Tap("Menu/M_2");
			Assert.StartsWith("scene " + scene, Session.Run("wait 1", "screen"));
		}
		Assert.False(Player.deluxe);
	}
}
