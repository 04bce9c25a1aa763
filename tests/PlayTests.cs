/*
 * Drives whole rounds of the Main scene through Session commands and checks Game's counters,
 * PlayerPrefs and the drawn screen. The rounds cover the intro, taps that turn a tile, drags that
 * swap or move, and Smiles that clear faces and regrow them. They also cover wins, losses, puzzles
 * solved by scripted plans, and restart, home and pause. The move and rotation counts asserted
 * after a Board.Play plan follow directly from its drags and taps.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
	[Fact]
	public void LevelStartsWithIntroThenTilesPopIn()
	{
		Session.Start();
		Level.idx = 4;
		Load.Scene("Main");
		// Index 4 is set before loading. The intro screen shows no tiles yet, and idx already
		// reads 5, one past the level on screen.
		string intro = Session.Run("wait 3.5", "screen");
		Assert.Contains("Goals/INTRO_0", intro);
		Assert.Contains("Make 4 Smiles", intro);
		Assert.DoesNotContain("  tile ", intro);
		Game game = (Game)Main.entity;
		Assert.Equal(5, Level.idx);
		Assert.Equal(0, game.introStep);

		// The tap at (5,5) moves introStep to 1 and lets the 16 tiles pop in; Board.Open leaves
		// the intro the same way.
		string board = Session.Run("tap 5 5", "wait 3", "screen");
		Assert.Equal(1, game.introStep);
		Assert.Empty(game.available);
		Assert.Equal(16, board.Split('\n').Count(l => l.StartsWith("  tile ")));
		Assert.Contains("Button \"Menu/M_1\"", board);

		// A pupil looks around whichever iris it wears.
		Board.Face(0, 0, "eye - - -")[0, 1].iris.spriteId = 41;
		// Run asserts that Engine.errors is empty, so this wait checks only that the pupil update
		// copes with iris sprite 41.
		Session.Run("wait 1");
	}

	[Fact]
	public void TapTurnsATileClockwise()
	{
		Board.Open(0);
		Tile t = Board.Face(0, 0, "eye c180 - c90");
		// A tap turns the tile clockwise. Quads go top-left to top-right to bottom-right to
		// bottom-left, and each curve loses 90. So c180 lands bottom-right as 90, c90 lands
		// bottom-left as 0, and the tile's z goes from 0 to 270.
		Session.Run("tap " + Board.Cell(0, 0), "wait 1");
		Assert.Equal(270, t.z);
		Assert.Equal(2, t[0, 1].id);
		Assert.Equal(0, t[1, 1].id);
		Assert.Equal(90, t[1, 0].z);
		Assert.Equal(0, t[0, 0].z);
		Assert.Equal(1, ((Game)Main.entity).rotations);
	}

	[Fact]
	public void DragSwapsTilesOrMovesOntoAnEmptyCell()
	{
		Board.Open(2);
		Tile a = Board.At(0, 1), b = Board.At(0, 2);
		Vector3 cellA = a.pos;
		// A swap updates the cells, the tiles' y fields and pos, and b's transform ends at a's old
		// position.
		Session.Run($"drag {Board.Cell(0, 1)} {Board.Cell(0, 2)}", "wait 1");
		Assert.Same(a, Board.At(0, 2));
		Assert.Same(b, Board.At(0, 1));
		Assert.Equal(2, a.y);
		Assert.Equal(1, b.y);
		Assert.Equal(cellA, b.pos);
		Assert.Equal(b.pos, b.getTransform().position);

		Tile empty = Board.At(2, 1);
		Assert.True(empty.HasNoTile());
		// Dragging onto an empty cell moves the tile instead of swapping it, and the source cell
		// is left with no tile.
		Session.Run($"drag {Board.Cell(2, 0)} {Board.Cell(2, 1)}", "wait 1");
		Assert.False(Board.At(2, 1).HasNoTile());
		Assert.True(Board.At(2, 0).HasNoTile());
	}

	[Fact]
	public void SmileClearsFacesRegeneratesAndCountsDown()
	{
		Game game = Board.Open(0);
		Board.Blank();
		Tile eyes = Board.Face(0, 0, "- eye - eye"), mouth = Board.Face(1, 0, "- - - c0");
		Assert.Contains("Label \"2\"", Session.Run("screen"));
		// The tap turns the c0 at (1,0)'s bottom-right into a c270 at its bottom-left. That
		// completes the first two-tile shape in RuleTests. The label shows the Smiles still
		// needed: 2, then 1.
		Session.Run("tap " + Board.Cell(1, 0), "wait 0.5");
		Assert.Equal(1, game.smiles);
		Assert.Equal(1, game.faces[0]);
		Assert.Contains(Engine.Objects, o => o.name == "poof(Clone)");
		Session.Run("wait 2");
		Assert.True(eyes.eyes + eyes.curves > 0);
		Assert.True(mouth.eyes + mouth.curves > 0);
		Assert.Contains("Label \"1\"", Session.Run("screen"));
	}

	[Fact]
	public void WinShowsTheEndScreenAndSavesStars()
	{
		Game game = Board.Open(0);
		game.smiles = 1;
		Board.Blank();
		Board.Face(0, 0, "eye eye - -");
		Board.Face(0, 1, "- - c90 -");
		// The Smile is already drawn. A tap on (1,2), away from it, is enough for it to score as
		// the second of two and end the level.
		Session.Run("tap " + Board.Cell(1, 2), "wait 6");
		string end = Session.Run("screen");
		Assert.Contains("Menu/W_5", end);
		Assert.Contains("Label \"Smiles Made\"", end);
		Assert.Contains("Label \"2/2\"", end);
		Assert.Equal(1, PlayerPrefs.GetInt("L0"));
		Assert.Equal(1, Player.stars);
		Assert.Equal(1, Player.max[0]);

		Session.Tap("Menu/M_2");
		// After level 1 is won, the next scene is T1, the tutorial before level 2 (see
		// TutorialTests).
		Assert.Equal("T1", Session.Run("wait 1", "screen").Split(' ')[1]);
	}

	[Fact]
	public void PuzzleOneIsClearedInTwoDrags()
	{
		Game game = Board.Open(0, 1);
		Board.Play("1,1>1,2");
		// Six tiles are left after the first drag. The second drag clears the rest, and the
		// puzzle's P0 key is set to 7.
		Assert.Equal(6, game.tiles.Count(t => !t.HasNoTile()));
		Board.Play("1,0>1,4");
		Session.Run("wait 5");
		Assert.All(game.tiles, t => Assert.True(t.HasNoTile()));
		Assert.Equal(2, game.moves);
		Assert.Contains("Menu/W_5", Session.Run("screen"));
		Assert.Equal(7, PlayerPrefs.GetInt("P0"));
	}

	[Fact]
	public void PuzzlesAreClearedWithinTheirMoves()
	{
		foreach (var (puzzle, moves, turns, plan) in new[] {
			(2, 2, 2, "0,1>2,2 1,0 0,4 2,2>1,4"),
			(3, 0, 14, "0,0 0,0 1,0 0,4 0,4 1,2 1,2 1,2 2,0 2,2 2,2 2,4 2,4 2,1"),
			(4, 3, 0, "1,2>2,3 0,4>2,1 2,0>1,2"),
			(5, 3, 2, "0,0>1,2 1,4>2,2 0,3 0,3 2,0>1,4"),
			(6, 5, 0, "1,4>2,0 0,2>2,1 0,3>0,2 2,4>1,2 0,0>0,1"),
			(7, 3, 0, "1,2>1,4 0,4>2,0 0,4>2,3"),
			(8, 5, 0, "0,3>2,4 0,0>1,2 0,1>1,4 1,0>2,4 2,0>1,4") })
		{
			// Puzzle numbers here start at 1, hence puzzle - 1. Expected moves count each plan's
			// drags and turns count its taps; puzzle 2, for example, has two of each.
			Game game = Board.Open(puzzle - 1, 1);
			Board.Play(plan);
			Assert.True(game.tiles.All(t => t.HasNoTile()), "Puzzle " + puzzle);
			Assert.Equal((moves, turns), (game.moves, game.rotations));
			Assert.True(Main.victory);
		}
	}

	[Fact]
	public void LevelsOneTwoAndSixPlayAsTheirNotesSay()
	{
		Game game = Board.Open(0);
		Board.Play("0,0>1,2");
		// Level 1 is won with one drag and no turn, level 2 with eight taps and no drag, and level
		// 6 with four type-9 tiles taken and exploTi at 0.
		Assert.Equal((2, 0), (game.smiles, game.rotations));
		game = Board.Open(1);
		Board.Play("0,2 1,1 1,2 0,2 1,2 2,0 2,1 1,1");
		Assert.Equal((3, 0), (game.smiles, game.moves));
		game = Board.Open(5);
		Board.Play("0,0 0,0>1,1 3,3>2,1 1,1 3,0>1,1 0,3>1,2");
		Assert.Equal(4, game.types[9]);
		Assert.Equal(0, game.exploTi);
		Assert.True(Main.victory);
	}

	[Fact]
	public void LevelElevenIsWonByUnlockingItsChainys()
	{
		Game game = Board.Open(10);
		// A turned tile under (0,2) unlocks it; then (0,3) from (0,2), (1,4) from (0,4), (3,3) from (2,3), (2,4) from (1,4).
		Board.Play("0,0>0,1 0,1 3,0 3,0 3,0 3,0>0,2 0,0 0,0>0,4 3,0 3,0 3,0 3,0>2,3 0,3 0,3 0,3 0,3>1,4");
		Assert.Equal(5, game.types[1]);
		Assert.True(Main.victory);
		Session.Tap("Arrow");
		Assert.Contains("Menu/W_5", Session.Run("wait 5", "screen"));
	}

	[Fact]
	public void RestartAndHomeFromTheEndScreen()
	{
		Game game = Board.Open(0);
		game.smiles = 2;
		game.GoalComplete();
		Session.Run("wait 6");
		Session.Tap("Menu/M_0");
		Session.Run("wait 5");
		// Restart from the end screen reloads the same level: idx stays 1, smiles is 0 and six
		// tiles are active again.
		Assert.False(game.ended);
		Assert.Equal(1, Level.idx);
		Assert.Equal(0, game.smiles);
		Assert.Equal(6, game.tiles.Count(t => !t.HasNoTile() && t.getGameObject().activeInHierarchy));
		game.smiles = 2;
		game.GoalComplete();
		Session.Run("wait 6");
		Session.Tap("Home");
		Assert.StartsWith("scene Home", Session.Run("wait 1", "screen"));
	}

	[Fact]
	public void TimeRunsOutOnATimedLevel()
	{
		Game game = Board.Open(8);
		Assert.True(game.timed);
		Session.Run("tap " + Board.Cell(0, 0), "wait 32");
		Assert.True(game.ended);
		Assert.False(Main.victory);
		string end = Session.Run("screen");
		Assert.Contains("Menu/W_1", end);
		Assert.DoesNotContain("Menu/W_5", end);
		// A loss writes no L8 key, while a win writes one, as L0 shows in
		// WinShowsTheEndScreenAndSavesStars.
		Assert.False(PlayerPrefs.HasKey("L8"));
	}

	[Fact]
	public void PauseByButtonOrEscape()
	{
		Game game = Board.Open(0);
		Session.Tap("Menu/M_1");
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("Label \"Level 1\"", Session.Run("screen"));
		Session.Tap("Menu/M_5");
		Assert.True(Play.mute);
		Assert.True(PlayerPrefs.HasKey("MUTE"));
		Session.Tap("Arrow");
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain("Label \"Level 1\"", Session.Run("wait 0.5", "screen"));

		Session.Run("key Escape");
		Assert.Equal(0f, Time.timeScale);
		Session.Run("key Escape");
		Assert.Equal(1f, Time.timeScale);

		Session.Run("key Escape");
		// Restart from the pause menu sets the time scale back to 1 while the same level reloads.
		Session.Tap("Menu/M_0");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1, Level.idx);
		Session.Run("wait 5");
		Assert.Equal(1, game.introStep);

		game.started = true;
		// Engine.Pause also stops time, and Home still leaves the level from that state.
		Engine.Pause(true);
		Assert.Equal(0f, Time.timeScale);
		Session.Run("wait 0.1");
		Session.Tap("Home");
		Assert.StartsWith("scene Home", Session.Run("wait 1", "screen"));
	}
}
