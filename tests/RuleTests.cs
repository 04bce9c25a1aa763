/*
 * Checks the rules Game applies to faces on the board. These cover which two-, three- and
 * four-tile arrangements ScanSmiles counts and in which faces slot, and that near misses and every
 * level's and puzzle's opening board count nothing. They also cover how Tile.Rotate moves quads
 * and turns curves, how GoalComplete judges each goal by its mode, and that a board with no move
 * left ends the level as a loss.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
	/// <summary>
	/// Works on whichever level is already open, so callers run Board.Open first. It resets smiles
	/// but not faces.
	/// </summary>
	static Game Scan(params (int x, int y, string face)[] faces)
	{
		Game game = (Game)Main.entity;
		game.smiles = 0;
		Board.Blank();
		foreach (var (x, y, face) in faces) Board.Face(x, y, face);
		game.ScanSmiles(true, false);
		return game;
	}

	[Fact]
	public void ScanSmilesFindsEveryShape()
	{
		Board.Open(0);
		Game game = Scan((0, 0, "- eye - eye"), (1, 0, "- - c270 -"));
		// Because faces carries over between Scans, the counts build up. The four two-tile shapes
		// bring faces[0] to 4, the two corner shapes bring faces[1] to 2, and the four-tile ring
		// brings faces[2] to 1.
		Assert.Equal(new[] { 1, 0, 0 }, game.faces);
		game = Scan((0, 0, "- - - c180"), (1, 0, "eye - eye -"));
		Assert.Equal(new[] { 2, 0, 0 }, game.faces);
		game = Scan((0, 0, "eye eye - -"), (0, 1, "- - c90 -"));
		Assert.Equal(new[] { 3, 0, 0 }, game.faces);
		game = Scan((0, 0, "c180 - - -"), (0, 1, "- - eye eye"));
		Assert.Equal(new[] { 4, 0, 0 }, game.faces);

		game = Scan((0, 0, "- eye - -"), (1, 1, "- - eye -"), (0, 1, "- - - c90"));
		Assert.Equal(new[] { 4, 1, 0 }, game.faces);
		game = Scan((0, 1, "- - - eye"), (1, 0, "eye - - -"), (0, 0, "- c180 - -"));
		Assert.Equal(new[] { 4, 2, 0 }, game.faces);
		game = Scan((0, 0, "- eye - -"), (1, 1, "- - c0 -"), (1, 0, "eye - - -"), (0, 1, "- - - c90"));
		Assert.Equal(new[] { 4, 2, 1 }, game.faces);
		Assert.Equal(1, game.smiles);
	}

	[Fact]
	public void NoBoardStartsWithASmile()
	{
		for (int game = 0; game < 2; game++)
		{
			for (int i = 0; i < (game == 0 ? Level.list.Length : Level.puzzles.Length); i++)
			{
				Game g = Board.Open(i, game);
				g.ScanSmiles(true, false);
				Assert.True(g.faces.Sum() == 0, (game == 0 ? "Level " : "Puzzle ") + (i + 1));
			}
		}
	}

	[Fact]
	public void NearMissesAreNoSmile()
	{
		Board.Open(0);
		Game game = Scan((0, 0, "- eye - eye"), (1, 0, "- - c90 -"));
		// Each near miss changes one part of a Smile: the curve's turn, a missing eye, a mouth on
		// the diagonal tile, and c0 in place of c90. Since faces is never reset, the last Scan's
		// faces covers all four cases.
		game = Scan((0, 0, "- eye - -"), (1, 0, "- - c270 -"));
		game = Scan((0, 0, "eye eye - -"), (1, 1, "- - c90 -"));
		game = Scan((0, 0, "- eye - -"), (1, 1, "- - eye -"), (0, 1, "- - - c0"));
		Assert.Equal(new[] { 0, 0, 0 }, game.faces);
		Assert.Equal(0, game.smiles);
	}

	[Fact]
	public void RotationMovesQuadsAndTurnsCurves()
	{
		Board.Open(0);
		Tile t = Board.Face(0, 0, "eye c180 c0 c90");
		Tile.selected = t;
		// Rotate(true) turns opposite to a tap. Quads move top-left to bottom-left, and each curve
		// gains 90, so c180 lands top-left as 270 and z reads 90. Two false turns then bring z to
		// 270.
		Tile.Rotate(true, false);
		Assert.Equal(90, t.z);
		Assert.Equal(new[] { 1, 1, 0, 1 }, new[] { t[0, 1].id, t[1, 1].id, t[0, 0].id, t[1, 0].id });
		Assert.Equal(new[] { 270, 180, 90 }, new[] { t[0, 1].z, t[1, 1].z, t[1, 0].z });
		Tile.Rotate(false, false);
		Tile.Rotate(false, false);
		Assert.Equal(270, t.z);
		Assert.Equal(0, t[1, 1].id);
		Assert.Equal(new[] { 90, 0, 270 }, new[] { t[1, 0].z, t[0, 0].z, t[0, 1].z });

		// Jammy keeps still outside a party.
		t.SetType(2, false);
		Tile.Rotate(false, false);
		Assert.Equal(270, t.z);
		Main.wild = true;
		Tile.Rotate(false, false);
		Assert.Equal(180, t.z);
		Main.wild = false;
	}

	[Fact]
	public void GoalsCompareAsTheirModeSays()
	{
		// Level 3: make 6 Smiles; don't match Boomys (reach, == 0); no more than 0 tiles boomed (<=, after the win).
		Game game = Board.Open(2);
		game.smiles = 5;
		Assert.False(game.GoalComplete());
		game.smiles = 6;
		game.types[9] = 1;
		Assert.True(game.GoalComplete());
		bool[] goals = Board.Get<bool[]>(game, "goals");
		Assert.False(goals[0]);
		Assert.True(goals[1]);

		// Level 8, clear all Wheezys: the main goal 0 is met only at exactly 0.
		game = Board.Open(7);
		Assert.False(game.GoalComplete());
		game.infection.Clear();
		Assert.True(game.GoalComplete());
		goals = Board.Get<bool[]>(game, "goals");
		Assert.True(goals[0]);

		// Level 10: no yellow time (lowTime > 15) is judged at the win.
		game = Board.Open(9);
		game.smiles = 10;
		Board.Set(game, "lowTime", 15f);
		game.GoalComplete();
		Assert.False(Board.Get<bool[]>(game, "goals")[1]);
		game = Board.Open(9);
		game.smiles = 10;
		Board.Set(game, "lowTime", 15.5f);
		game.GoalComplete();
		Assert.True(Board.Get<bool[]>(game, "goals")[1]);
	}

	[Fact]
	public void NoMoveLeftEndsTheLevel()
	{
		Game game = Board.Open(0);
		Board.Blank();
		Board.Face(0, 0, "eye eye - -");
		Board.Face(1, 2, "- c0 - c90");
		game.started = true;
		Session.Run("wait 2");
		Assert.False(game.ended);

		Board.Blank();
		// With one tile holding two eyes and no curve anywhere on the board, no move is left, so
		// the started level ends as a loss.
		Board.Face(0, 0, "eye - - eye");
		Session.Run("wait 2");
		Assert.True(game.ended);
		Assert.False(Main.victory);
		Assert.Contains("Menu/W_1", Session.Run("wait 3", "screen"));
	}
}
