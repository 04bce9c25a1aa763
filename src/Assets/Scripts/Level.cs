using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One board: its dimensions, per-cell type and force grids, goal list, starting and during type
/// arrays, a note string, and a preview texture. Static fields are initialized when Level is first
/// used. At that point every entry of glossary, list and puzzles runs Set, so all grids and preview
/// textures are built at once, and their random colours differ from run to run.
/// </summary>
public class Level
{
	/// <summary>
	/// Static, so it is shared by every Level rather than held per board.
	/// </summary>
	public static int waveidx = 0;

	/// <summary>
	/// Width and height as passed to the constructor; types and forces are allocated with exactly
	/// these dimensions.
	/// </summary>
	public Idx2 size;
	/// <summary>
	/// Copied from goals[0] by Set; it stays 0 when goals is null.
	/// </summary>
	public int mode;
	/// <summary>
	/// Count taken from goals[0]; like mode, it is left at 0 when goals is null.
	/// </summary>
	public int goal;
	public string note;
	/// <summary>
	/// Cell type indexed [x, y]. A value of -1 means no Default covered that cell; the preview
	/// colours it from a random pick out of start.types, but the grid itself keeps -1.
	/// </summary>
	public int[,] types;
	/// <summary>
	/// Per-cell force, indexed like types. Each cell holds start.force unless a Default covering it
	/// carries a force other than -1.
	/// </summary>
	public int[,] forces;

	/// <summary>
	/// One pixel per cell, built at the end of Set with point filtering.
	/// </summary>
	public Texture2D previewTex;

	/// <summary>
	/// When a constructor receives no trailing ints, Set assigns start.types here. Both fields then
	/// refer to the same array object, so changing one changes the other.
	/// </summary>
	public int[] during;

	/// <summary>
	/// Set reads only the first entry into mode and goal; the full array is kept as passed.
	/// </summary>
	public Goal[] goals;
	/// <summary>
	/// Never null after construction, because Set substitutes new Start() when none is given.
	/// </summary>
	public Start start;

	/// <summary>
	/// All six overloads differ only in which arguments may be left out. Each passes them straight
	/// to Set, using null for a missing Default[] or Start. The trailing params array becomes
	/// during; a call that passes an int[] in that position, such as an Odds(...) result, supplies
	/// the array itself.
	/// </summary>
	public Level(int width, int height, Goal[] goals, string note, Default[] defaults, Start start, params int[] during)
	{
		Set(width, height, goals, note, defaults, start, during);
	}

	/// <summary>
	/// A single Default is wrapped in a one-element array, so Set only ever iterates arrays.
	/// </summary>
	public Level(int width, int height, Goal[] goals, string note, Default defaults, Start start, params int[] during)
	{
		Set(width, height, goals, note, new Default[] { defaults }, start, during);
	}

	/// <summary>
	/// No Start given; Set replaces the null with new Start().
	/// </summary>
	public Level(int width, int height, Goal[] goals, string note, Default[] defaults, params int[] during)
	{
		Set(width, height, goals, note, defaults, null, during);
	}

	/// <summary>
	/// Single Default and no Start: both substitutions happen, the wrapping here and the default
	/// Start in Set.
	/// </summary>
	public Level(int width, int height, Goal[] goals, string note, Default defaults, params int[] during)
	{
		Set(width, height, goals, note, new Default[] { defaults }, null, during);
	}

	/// <summary>
	/// With null defaults every cell keeps type -1 and force start.force.
	/// </summary>
	public Level(int width, int height, Goal[] goals, string note, Start start, params int[] during)
	{
		Set(width, height, goals, note, null, start, during);
	}

	/// <summary>
	/// The barest form: every cell is typed -1 and gets a random preview colour drawn from the
	/// default Start's types.
	/// </summary>
	public Level(int width, int height, Goal[] goals, string note, params int[] during)
	{
		Set(width, height, goals, note, null, null, during);
	}

	#region statics

	/// <summary>
	/// Read by Current as idx - 1 and by Next as idx. With idx 1, Current gives list[0] and Next
	/// gives list[1].
	/// </summary>
	public static int idx = 0;
	/// <summary>
	/// Same offset rule as idx, applied to the puzzles table.
	/// </summary>
	public static int puzzleidx = 0;
	public static int boostidx = 0;

	/// <summary>
	/// Current and Next treat any value other than 0 or 1 as the glossary.
	/// </summary>
	public static int game = 0; // 0 = main, 1 = puzzle, 2 = glossary

	/// <summary>
	/// Ten ascending values, matching the ten entries of puzzles.
	/// </summary>
	public static readonly int[] puzzleUnlocks = new int[] { 5, 15, 25, 40, 55, 75, 100, 125, 155, 190 };

	/// <summary>
	/// Ascending integers, starting with a run from 0 to 11.
	/// </summary>
	public static readonly int[] tutorialIds = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 13, 15, 17, 30, 35, 37, 44, 45, 49 };

	/// <summary>
	/// Single 5×4 board with one goal pair (0, 1). The first Default marks its listed cells as type
	/// 13, which the preview paints white. Each following Default places one cell with its own type
	/// and force. No Start is given, so Set uses new Start() and fills unset forces with its force.
	/// </summary>
	public static Level glossary = new Level
		(5, 4,
		Goals(0, 1),
		"See all the monsters!",
		new Default[] {
			new Default(13,
				I(0, 0), I(0, 2),
				I(1, 2), I(1, 3),
				I(2, 2), I(2, 3),
				I(3, 2), I(3, 3),
				I(4, 2), I(4, 0)),
			new Default(I(0, 1), 0, 20),
			new Default(I(1, 1), 1, 30),
			new Default(I(2, 1), 2, 20),
			new Default(I(3, 1), 3, 29),
			new Default(I(0, 3), 4, 20),
			new Default(I(4, 1), 5, 20),
			new Default(I(4, 3), 6, 20),
			new Default(I(1, 0), 11, 20),
			new Default(I(2, 0), 7, 19),
			new Default(I(3, 0), 8, 20),
		});

	/// <summary>
	/// Main sequence, read through idx. Entries mix the overloads: some pass one Default, some a
	/// Default[], some a Start, and some a trailing int array. The trailing array is either
	/// Odds(...), new int[] {...}, or new int[1], which is a single 0. Whatever sits in that last
	/// position becomes during, and an omitted one falls back to start.types.
	/// </summary>
	public static Level[] list = new Level[]
	{
		new Level
		(2, 3,
		Goals(0, 2),
		"Drag Tiles to make Smiles",
		new Default[] {
			new Default(0, 16, I(0, 0)),
			new Default(0, 19, I(1, 0), I(0, 1), I(1, 2)),
			new Default(0, 15, I(1, 1)),
			new Default(0, 11, I(0, 2)),
		},
		new Start(0, 0)),
		new Level
		(4, 3,
		Goals(0, 3),
		"Tap a Tile to rotate it.\nOr pick it up and swipe!",
		new Default[] {
			new Default(13, I(0, 0), I(0, 1), I(1, 0), I(2, 2), I(3, 1), I(3, 2)),
			new Default(0, 15, I(0, 2), I(1, 1), I(2, 0)),
			new Default(0, 9, I(1, 2), I(2, 1), I(3, 0)),
		},
		new Start(0, 2)),
		new Level
		(5, 5,
		Goals(0, 6, 10, 9, 12, 0),
		"Boomy short circuits.\nMatch a Smile with him before he explodes!",
		new Default[] {
			new Default(12, I(2, 1), I(2, 3), I(1, 2), I(3, 2)),
			new Default(0, 0, 5, 5, 4, 4, 13, -1),
			new Default(I(2, 2), 9, -1),
		},
		new Start(0, 2),
		Odds(O(9, 1), O(0, 2))),
		new Level
		(5, 6,
		Goals(1, 3, 12, 0, 28, 2),
		"New game mode!\nDefuse 3 Boomys to win!",
		new Default[] {
			new Default(13, I(0, 0), I(4, 0), I(0, 3), I(0, 4), I(0, 5), I(1, 4), I(1, 5), I(2, 5), I(3, 4), I(4, 4), I(4, 3)),
			new Default(I(4, 5), 11, -1),
		}, 
		new Start(0, 2),
		Odds(O(9, 1), O(0, 2))),
		new Level
		(5, 5,
		Goals(0, 4, 9, 2, 29, 1),
		"You can also make Smiles with 3 or 4 Tiles!",
		new Default[] {
			new Default(2, 0, 3, 5, 1, 1, 13, -1),
			new Default(0, 2, 5, 3, 1, 1, 13, -1),
		}),
		new Level
		(4, 4,
		Goals(1, 4, 9, 4, 25, 4),
		"There are only 4 Boomys.\nDefuse them all to win!",
		new Default[] {
			new Default(13, I(0, 1), I(0, 2), I(1, 0), I(1, 3), I(2, 0), I(2, 3), I(3, 1), I(3, 2)),
			new Default(9, 29, I(0, 0), I(3, 3)),
			new Default(9, 30, I(0, 3), I(3, 0)),
			new Default(1, 1, 3, 3, 1, 1, 12, -1),
		}),
		new Level
		(6, 5,
		Goals(0, 8, 4, 0, 32, 5),
		"Bird Flu!\nWheezys spread sickness!",
		new Default[] {
			new Default(13, I(0, 0), I(0, 1), I(0, 3), I(0, 4), I(1, 0), I(1, 3), I(1, 4), I(2, 4), I(3, 0), I(4, 1), I(4, 2), I(5, 0), I(5, 1), I(5, 2), I(5, 4)),
			new Default(3, I(2, 0), I(4, 0), I(4, 3), I(5, 3)),
		}),
		new Level
		(5, 4,
		Goals(4, 0, 24, 0, 29, 1),
		"New game mode!\nMatch Smiles to Wheezys to clear them and win!",
		new Default[] {
			new Default(1, 1, 5, 3, 2, 1, 3, -1),
			new Default(2, 0, 3, 4, 1, 1, 13, -1),
		}),
		new Level
		(5, 5,
		Goals(4, 0, 8, 0, 27, 1),
		"Smiles cure Wheezys.\nBut Boomys work too.",
		new Default[] {
			new Default(1, 1, 4, 4, 1, 2, 13, -1),
			new Default(1, 2, 4, 3, 2, 1, 13, -1),
			new Default(0, 1, 5, 4, 4, 1, 0, 0),
			new Default(1, 0, 4, 5, 1, 4, 0, 1),
			new Default(0, 0, 5, 5, 4, 4, 3, -1),
			new Default(I(2, 2), 11, -1),
		},
		new Start(0, 2)),
		new Level
		(5, 5,
		Goals(0, 10, 2, 8, 11, 15),
		"Chainy is stuck.\nHe just won't move!",
		new Default[] {
			new Default(1, 11, I(1, 2), I(2, 1), I(3, 3)),
			new Default(1, 16, I(1, 3), I(3, 2)),
			new Default(1, 13, I(1, 1)),
			new Default(1, 9, I(3, 1)),
			new Default(1, 18, I(2, 3)),
			new Default(0, 0, 5, 5, 4, 4, 13, -1),
		}),
		new Level
		(4, 5,
		Goals(2, 5, 32, 4, 11, 15),
		"New game mode!\nUnlock 5 Chainys to win!",
		new Default[] {
			new Default(1, 9, I(1, 4), I(2, 4), I(3, 3)),
			new Default(1, 11, I(0, 3), I(0, 2)),
			new Default(12, I(0, 4), I(2, 3)),
			new Default(13, I(1, 2), I(1, 3), I(2, 2), I(3, 2), I(3, 4)),
		},
		new Start(0, 2)),
		new Level
		(4, 4,
		Goals(3, 1, 26, 1, 3, 10),
		"Tap stars.\nShake to start a Party!",
		new Default[] {
			new Default(12, I(0, 1), I(1, 3), I(2, 0), I(3, 3)),
			new Default(13, I(0, 0), I(0, 3), I(3, 1)),
		}),
		new Level
		(6, 5,
		Goals(2, 12, 0, 20, 8, 8),
		"Jammy loves jam.\nHe's so totally jammed that he can't even rotate.",
		new Default(0, 1, 6, 5, 1, 2, 1, 0),
		new Start(2, 0)),
		new Level
		(4, 4,
		Goals(3, 10, 31, 1, 14, 4),
		"Jammy can't rotate!\nBut he can in Party Mode!",
		new Default(0, 0, 4, 4, 3, 3, 13, -1),
		new Start(Odds(O(2, 2), O(8, 1)), 2)),
		new Level
		(6, 6,
		Goals(0, 14, 29, 1, 32, 3),
		"There's a beautiful Croissant Moon lighting up this Island!",
		new Default[] {
			new Default(13, I(0, 0), I(0, 5), I(5, 0), I(2, 3), I(2, 4), I(3, 2), I(3, 3), I(3, 4), I(3, 5), I(4, 2), I(4, 3), I(4, 4), I(4, 5), I(5, 3), I(5, 4), I(5, 5)),
		},
		new Start(2, 2)),
		new Level
		(6, 6,
		Goals(4, 0, 17, 0, 10, 2),
		"This bread is best before..\nLast month.",
		new Default[] {
			new Default(13, I(0, 0), I(0, 1), I(0, 2), I(0, 5), I(5, 0), I(5, 1), I(5, 2), I(5, 5)),
			new Default(3, I(0, 3), I(0, 4), I(1, 0), I(1, 1), I(1, 2), I(1, 5), I(2, 0), I(2, 5), I(3, 0), I(3, 5), I(4, 0), I(4, 1), I(4, 2), I(4, 5), I(5, 3), I(5, 4)),
		},
		new Start(2, 2)),
		new Level
		(5, 5,
		Goals(0, 10, 2, 9, 29, 1),
		"Don't get cross eyed!",
		new Default[] {
			new Default(0, 2, 3, 3, 1, 1, 1, 15),
			new Default(3, 2, 5, 3, 1, 1, 1, 16),
			new Default(2, 0, 3, 2, 1, 1, 1, 14),
			new Default(2, 3, 3, 5, 1, 1, 1, 13),
			new Default(1, 12, I(2, 2)),
			new Default(0, 0, 2, 2, 1, 1, 2, 3),
			new Default(3, 3, 5, 5, 1, 1, 2, 3),
			new Default(0, 3, 2, 5, 1, 1, 2, 3),
			new Default(3, 0, 5, 2, 1, 1, 2, 3),
		},
		new Start(2, -1)),
		new Level
		(6, 5,
		Goals(0, 13, 11, 15, 22, 10),
		"Meet Spooky.\nSpoony hates Smiling.\nHe'll cut your time in half!",
		new Default[] {
			new Default(13, I(0, 4), I(1, 0), I(1, 2), I(1, 3), I(1, 4), I(2, 0), I(3, 4), I(4, 0), I(4, 1), I(4, 4), I(5, 0), I(5, 1)),
			new Default(6, 12, I(3, 2), I(5, 2)),
			new Default(0, 11, I(4, 2)),
		}),
		new Level
		(5, 5,
		Goals(0, 12, 10, 6, 16, 10),
		"Don't match with Spooky you numbskull! Get it?",
		new Default[] {
			new Default(1, 2, 4, 3, 2, 1, 6, 12),
			new Default(0, 0, 5, 2, 4, 1, 13, -1),
			new Default(0, 4, 5, 5, 4, 1, 13, -1),
		},
		new Start(2, 2),
		Odds(O(6, 1), O(2, 5))),
		new Level
		(6, 5,
		Goals(0, 10, 12, 0, 10, 6),
		"This bee's about to become a fire fly! Help her out!",
		new Default[] {
			new Default(13, I(0, 0), I(0, 1), I(0, 3), I(0, 4), I(1, 0), I(1, 4), I(4, 0), I(4, 4), I(5, 0), I(5, 4)),
			new Default(I(0, 2), 1, 6),
			new Default(6, I(1, 1), I(1, 2), I(1, 3), I(3, 0), I(3, 1), I(3, 2), I(3, 3), I(3, 4), I(5, 2)),
		},
		new Start(9, 2)),
		new Level
		(5, 5,
		Goals(3, 15, 18, 30, 12, 0),
		"Boomys can't explode if they're too busy partying!",
		new Default[] {
			new Default(13, I(0, 0), I(1, 1), I(2, 2), I(3, 3), I(4, 4)),
			new Default(1, 25, 2, 5, 9, -1),
		},
		new Start(8, -1),
		new int[] { 9, 8 }),
		new Level
		(6, 6,
		Goals(1, 20, 32, 4, 25, 10),
		"Stop.\nDrop.\nAnd roll!",
		new Default[] {
			new Default(13, I(0, 0), I(0, 3), I(0, 4), I(0, 5), I(1, 5), I(3, 3), I(3, 4), I(3, 5), I(4, 4), I(5, 0), I(5, 3), I(5, 4), I(5, 5)),
			new Default(9, I(1, 0), I(1, 1), I(2, 0), I(2, 1), I(2, 2), I(2, 3), I(3, 0), I(3, 1), I(4, 0), I(4, 1)),
		},
		new Start(11, -1),
		new int[] { 9 }),
		new Level
		(5, 5,
		Goals(1, 8, 17, 0, 25, 6),
		"Hot cross bombs",
		new Default[] {
			new Default(13, I(0, 0), I(0, 2), I(0, 3), I(0, 4), I(1, 4), I(2, 0), I(2, 4), I(3, 0), I(4, 0), I(4, 1), I(4, 2), I(4, 4)),
			new Default(I(1, 1), 11, -1),
			new Default(I(3, 3), 9, -1),
		},
		Odds(O(0, 6), O(9, 3), O(11, 1))),
		new Level
		(6, 6,
		Goals(1, 12, 8, 0, 11, 15),
		"One ha' penny\nTwo ha' penny\nHot cross bombs",
		new Default[] {
			new Default(0, 0, 6, 6, 5, 5, 13, -1),
			new Default(2, 0, 4, 6, 1, 5, 13, -1),
			new Default(0, 2, 6, 4, 5, 1, 13, -1),
			new Default(2, 2, 4, 4, 1, 1, 13, -1),
			new Default(I(1, 1), 11, 15),
			new Default(I(4, 4), 11, 11),
			new Default(I(1, 4), 9, 13),
			new Default(I(4, 1), 9, 9),
		},
		new Start(0, 2),
		Odds(O(0, 3), O(9, 1))),
		new Level
		(6, 6,
		Goals(4, 0, 0, 16, 24, 0),
		"I think this fish is toxic..",
		new Default[] {
			new Default(13, I(0, 0), I(0, 2), I(0, 3), I(0, 5), I(1, 0), I(1, 1), I(1, 4), I(1, 5), I(2, 0), I(2, 5), I(4, 2), I(4, 5), I(5, 0), I(5, 2), I(5, 4), I(5, 5)),
			new Default(1, 4, I(2, 3), I(4, 4)),
		},
		new Start(3, -1),
		new int[1]),
		new Level
		(6, 6,
		Goals(0, 14, 12, 0, 2, 12),
		"01000101 01110010 01110010 01101111 01110010",
		new Default[] {
			new Default(13, I(0, 0), I(0, 5), I(2, 5), I(3, 5), I(5, 0), I(5, 5)),
			new Default(9, I(1, 1), I(1, 3), I(2, 1), I(3, 1), I(4, 1), I(4, 3)),
		},
		new Start(1, -1),
		new int[] { 9 }),
		new Level
		(5, 5,
		Goals(2, 16, 8, 0, 17, 0),
		"Can you find the weak link in this chain?",
		new Default[] {
			new Default(I(3, 0), 1, 15),
			new Default(0, 0, 3, 1, 1, 1, 1, 13),
			new Default(0, 1, 1, 5, 1, 1, 1, 16),
			new Default(1, 4, 5, 5, 1, 1, 1, 14),
			new Default(4, 0, 5, 4, 1, 1, 1, 15),
		},
		new Start(0, 2)),
		new Level
		(6, 6,
		Goals(3, 20, 26, 2, 4, 0),
		"Wheezy is at it again!",
		new Default[] {
			new Default(0, 0, 2, 2, 1, 1, 13, -1),
			new Default(4, 4, 6, 6, 1, 1, 13, -1),
			new Default(0, 4, 2, 6, 1, 1, 13, -1),
			new Default(4, 0, 6, 2, 1, 1, 13, -1),
		},
		new Start(Odds(O(3, 2), O(8, 1)), -1),
		Odds(O(0, 2), O(8, 1))),
		new Level
		(6, 6,
		Goals(0, 20, 9, 2, 16, 15),
		"How do you like bagels?\nWith eyes and mouths?",
		new Default(13, I(0, 0), I(0, 5), I(2, 2), I(2, 3), I(3, 2), I(3, 3), I(5, 0), I(5, 5)),
		new Start(2, -1)),
		new Level
		(5, 4,
		Goals(2, 4, 2, 8, 32, 4),
		"Chainys come in.\nTry not to block yourself",
		new Default(1, 0, 5, 4, 2, 1, 12, -1),
		new int[] { 1 }),
		new Level
		(4, 1,
		Goals(0, 8, 8, 0, 32, 3),
		"Yikerz! Here's Dizzy!\nHe spirals out of control!",
		new Start(7, 1)),
		new Level
		(5, 6,
		Goals(1, 10, 17, 0, 11, 15),
		"Dizzy smells like flowers.\nWe can't explain why or how",
		new Default[] {
			new Default(13, I(0, 0), I(1, 0), I(0, 1), I(0, 2), I(1, 2), I(0, 3), I(0, 5), I(3, 0), I(4, 0), I(4, 1), I(4, 2), I(3, 2), I(4, 3), I(4, 5)),
			new Default(1, 4, 4, 5, 1, 1, 9, -1),
			new Default(7, I(0, 4), I(1, 3), I(1, 5), I(2, 3), I(2, 5), I(3, 3), I(3, 5), I(4, 4)),
		},
		new Start(2, 0),
		Odds(O(9, 1), O(7, 2), O(2, 2))),
		new Level
		(5, 5,
		Goals(2, 12, 7, 10, 8, 0),
		"Chainy needs help!\nSad there's only Dizzy..",
		new Default[] {
			new Default(0, 0, 5, 5, 4, 4, 13, -1),
			new Default(0, 1, 1, 4, 1, 1, 1, 8),
			new Default(1, 4, 4, 5, 1, 1, 1, 11),
			new Default(4, 1, 5, 4, 1, 1, 1, 9),
			new Default(1, 0, 4, 1, 1, 1, 1, 10),
			new Default(I(1, 2), 7, 13),
			new Default(I(2, 3), 7, 16),
			new Default(I(3, 2), 7, 14),
			new Default(I(2, 1), 7, 15),
			new Default(I(1, 1), 7, 21),
			new Default(I(1, 3), 7, 23),
			new Default(I(3, 3), 7, 24),
			new Default(I(3, 1), 7, 22),
			new Default(I(2, 2), 7, 12),
		},
		new Start(7, -1)),
		new Level
		(6, 6,
		Goals(2, 8, 17, 0, 24, 0),
		"Wheezy may be helpful.\nHe's very two-faced",
		new Default[] {
			new Default(13, I(1, 2), I(2, 1), I(3, 1), I(4, 2), I(1, 4), I(4, 4), I(0, 0), I(5, 0)),
			new Default(4, 1, 5, 6, 1, 2, 1, 8),
			new Default(1, 15, I(4, 0), I(5, 1)),
			new Default(1, 6, I(5, 5)),
			new Default(1, 20, I(5, 4)),
			new Default(1, 19, I(5, 2)),
			new Default(1, 5, I(5, 3)),
			new Default(0, 1, 1, 6, 1, 1, 3, -1),
			new Default(3, I(1, 0), I(1, 1), I(1, 3), I(1, 5)),
		},
		new Start(0, 2)),
		new Level
		(5, 6,
		Goals(3, 20, 31, 1, 3, 40),
		"Even Dizzy behaves in party mode!",
		new Default(13, I(0, 0), I(1, 0), I(0, 1), I(1, 1), I(0, 2), I(1, 2), I(0, 4), I(0, 5), I(1, 5), I(3, 0), I(4, 0), I(3, 1), I(4, 1), I(3, 2), I(4, 2), I(3, 5), I(4, 4), I(4, 5)),
		new Start(Odds(O(7, 2), O(8, 1)), -1)),
		new Level
		(2, 2,
		Goals(6, 12, 8, 0, 21, 8),
		"In this new mode you don't get much time"),
		new Level
		(2, 2,
		Goals(6, 6, 8, 0, 21, 4),
		"Can you repeat that level with Dizzys?",
		new Start(7, -1)),
		new Level
		(5, 5,
		Goals(6, 20, 9, 2, 17, 0),
		"Freeze time with your new friend Chilly!",
		new Default[] {
			new Default(13, I(0, 0), I(0, 1), I(0, 2), I(1, 4), I(3, 4), I(4, 0), I(4, 1), I(4, 2)),
			new Default(1, 10, I(2, 0), I(2, 1)),
		},
		new Start(5, -1)),
		new Level
		(6, 5,
		Goals(4, 0, 19, 25, 24, 0),
		"Chilly stops Wheezy from spreading!",
		new Default[] {
			new Default(13, I(1, 0), I(0, 2), I(0, 3), I(0, 4), I(1, 2), I(1, 3), I(2, 2), I(3, 4), I(4, 0), I(4, 1), I(4, 2), I(4, 3), I(5, 0), I(5, 1), I(5, 2), I(5, 3)),
			new Default(5, I(1, 4), I(2, 4), I(4, 4), I(5, 4)),
		},
		new Start(3, -1),
		new int[] { 5 }),
		new Level
		(5, 5,
		Goals(1, 40, 8, 0, 32, 3),
		"Chilly stops Boomy!\nDon't have a heart attack!",
		new Default[] {
			new Default(13, I(0, 0), I(0, 1), I(0, 4), I(1, 0), I(2, 4), I(3, 0), I(4, 0), I(4, 1), I(4, 4)),
			new Default(5, I(0, 2), I(0, 3)),
		},
		new Start(11, -1),
		Odds(O(11, 3), O(5, 2))),
		new Level
		(6, 5,
		Goals(0, 14, 10, 5, 8, 2),
		"When Dizzy is cold enough, he won't spin on his own!",
		new Default[] {
			new Default(13, I(0, 0), I(1, 0), I(1, 1), I(1, 2), I(1, 3), I(2, 3), I(3, 3), I(4, 3), I(4, 2), I(4, 1), I(3, 1), I(0, 4), I(5, 4), I(5, 0)),
			new Default(I(3, 2), 5, -1),
		},
		new Start(7, -1),
		Odds(O(7, 4), O(5, 1))),
		new Level
		(4, 5,
		Goals(3, 20, 2, 14, 14, 4),
		"Party Mode?\nNow Chainy can move!",
		new Default[] {
			new Default(0, 0, 4, 5, 3, 1, 1, 0),
			new Default(1, 0, 3, 5, 1, 4, 1, 1),
		},
		new Start(Odds(O(0, 2), O(8, 1)), 2)),
		new Level
		(5, 5,
		Goals(2, 13, 10, 5, 10, 7),
		"Tick.. tock.. tick..",
		new Default[] {
			new Default(0, 0, 5, 5, 4, 4, 13, -1),
			new Default(1, 8, I(0, 3), I(1, 0), I(2, 0)),
			new Default(1, 11, I(1, 4), I(4, 3)),
			new Default(1, 10, I(3, 0), I(0, 1), I(0, 2), I(2, 2), I(2, 3), I(4, 1)),
			new Default(1, 9, I(2, 4), I(3, 4), I(3, 2), I(4, 2)),
			new Default(2, 13, I(1, 3), I(3, 1)),
			new Default(2, 16, I(1, 1), I(2, 1)),
			new Default(2, 15, I(1, 2)),
			new Default(2, 14, I(3, 3)),
		},
		new Start(2, 2),
		Odds(O(2, 3), O(7, 2), O(5, 1))),
		new Level
		(4, 5,
		Goals(6, 20, 8, 0, 19, 35),
		"Ho.. Ho.. Oh no!",
		new Default[] {
			new Default(13, I(1, 0), I(1, 1), I(2, 0), I(2, 1), I(3, 0), I(3, 1), I(0, 4), I(3, 4)),
			new Default(5, I(0, 0), I(1, 2), I(2, 2), I(3, 2)),
		},
		new Start(11, -1),
		new int[] { 5, 11 }),
		new Level
		(5, 4,
		Goals(2, 9, 0, 40, 32, 3),
		"Keep Nasty away from Chainy! Freeze Nasty before he spreads",
		new Default[] {
			new Default(I(4, 0), 4, 17),
			new Default(1, 0, 4, 2, 1, 1, 1, 14),
			new Default(0, 0, 1, 3, 1, 1, 1, 15),
			new Default(0, 3, 3, 4, 1, 1, 1, 13),
			new Default(1, 1, 5, 2, 1, 1, 13, -1),
		},
		new Start(new int[] { 5, 0 }, 2),
		Odds(O(5, 3), O(0, 2))),
		new Level
		(4, 4,
		Goals(4, 0, 13, 2, 8, 1),
		"This tile is just Nasty!\nOnly Boomy can stop him",
		new Default[] {
			new Default(I(0, 3), 4, 20),
			new Default(13, I(0, 0), I(1, 0), I(0, 1), I(3, 3), I(3, 2), I(2, 3)),
		},
		Odds(O(9, 1), O(0, 3))),
		new Level
		(5, 4,
		Goals(2, 4, 24, 0, 4, 0),
		"Free Chainy while you can!",
		new Default[] {
			new Default(2, 0, 3, 4, 1, 1, 1, 1),
			new Default(0, 3, 5, 4, 4, 1, 4, 20),
			new Default(0, 0, 5, 1, 4, 1, 4, 19),
			new Default(0, 1, 5, 3, 4, 1, 3, -1),
		},
		Odds(O(0, 5), O(11, 1))),
		new Level
		(5, 5,
		Goals(0, 14, 30, 0, 8, 0),
		"When Spooky gets sick Nasty things happen.",
		new Default[] {
			new Default(13, I(0, 0), I(0, 1), I(0, 3), I(0, 4), I(1, 0), I(1, 4), I(3, 0), I(3, 4), I(4, 0), I(4, 1), I(4, 3), I(4, 4)),
			new Default(4, 20, I(2, 2)),
			new Default(6, I(0, 2), I(2, 0), I(2, 4), I(4, 2)),
		},
		new Start(7, 2)),
		new Level
		(5, 6,
		Goals(3, 20, 15, 10, 26, 3),
		"Even Spooky can't resist a good party!",
		new Default[] {
			new Default(2, 3, 3, 5, 1, 1, 13, -1),
			new Default(1, 5, 4, 6, 1, 1, 13, -1),
			new Default(0, 2, 5, 3, 1, 1, 13, -1),
			new Default(1, 0, 4, 1, 1, 1, 13, -1),
		},
		Odds(O(6, 1), O(0, 2), O(8, 2))),
		new Level
		(6, 6,
		Goals(2, 6, 4, 0, 11, 15),
		"Watch your step!",
		new Default[] {
			new Default(13, I(0, 1), I(0, 2), I(0, 3), I(0, 4), I(0, 5), I(1, 2), I(1, 3), I(1, 4), I(1, 5), I(2, 3), I(2, 4), I(2, 5), I(3, 4), I(3, 5), I(4, 5)),
			new Default(1, 8, I(1, 0), I(3, 0)),
			new Default(1, 13, I(2, 0), I(4, 0)),
			new Default(1, 16, I(5, 2), I(5, 4)),
			new Default(1, 11, I(5, 1), I(5, 3)),
			new Default(6, I(0, 0), I(1, 1), I(2, 2), I(3, 3), I(4, 4), I(5, 5)),
			new Default(3, I(2, 1), I(3, 1), I(3, 2), I(4, 1), I(4, 2), I(4, 3)),
			new Default(7, 19, I(5, 0)),
		},
		new Start(7, -1)),
		new Level
		(6, 3,
		Goals(2, 6, 19, 40, 10, 6),
		"Keeping it cool is the key to success here.",
		new Default[] {
			new Default(I(1, 0), 1, 17),
			new Default(I(0, 1), 1, 16),
			new Default(I(1, 2), 1, 9),
			new Default(I(2, 1), 1, 13),
			new Default(I(2, 0), 1, 15),
			new Default(I(0, 2), 1, 11),
			new Default(I(0, 0), 12, -1),
			new Default(5, I(4, 0), I(5, 0)),
			new Default(13, I(1, 1), I(3, 0), I(3, 2), I(4, 2), I(5, 2), I(2, 2)),
		},
		new Start(6, 2),
		new int[] { 6, 5 }),
		new Level
		(6, 6,
		Goals(1, 14, 10, 7, 5, 0),
		"Despite their nature\nthere are alot of Boomys",
		new Default(7, I(2, 0), I(3, 0), I(2, 2), I(3, 2), I(3, 3), I(4, 3), I(5, 3), I(0, 4), I(4, 4), I(5, 4), I(1, 5), I(2, 5), I(3, 5), I(4, 5)),
		new Start(9, 0),
		Odds(O(7, 3), O(9, 1))),
		new Level
		(6, 5,
		Goals(2, 6, 4, 0, 10, 3),
		"Slow and steady wins the race!",
		new Default[] {
			new Default(13, I(0, 2), I(0, 3), I(0, 4), I(1, 4), I(5, 4)),
			new Default(3, I(0, 0), I(0, 1), I(1, 0), I(2, 0), I(3, 0), I(4, 0), I(5, 0)),
			new Default(1, 9, I(3, 3), I(4, 3)),
			new Default(1, 11, I(2, 1), I(2, 2), I(2, 3)),
			new Default(I(4, 2), 1, 10),
		},
		new Start(7, -1)),
		new Level
		(5, 5,
		Goals(2, 4, 10, 6, 8, 0),
		"Spooky shows up in the worst places",
		new Default[] {
			new Default(13, I(0, 0), I(1, 0), I(0, 1), I(3, 0), I(4, 0), I(4, 1), I(0, 4), I(1, 4), I(0, 3), I(4, 4), I(3, 4), I(4, 3)),
			new Default(6, 12, I(1, 3), I(1, 1), I(3, 3), I(3, 1)),
			new Default(I(0, 2), 1, 13),
			new Default(I(4, 2), 1, 14),
			new Default(I(2, 4), 1, 16),
			new Default(I(2, 0), 1, 15),
			new Default(I(2, 3), 7, 20),
			new Default(I(2, 1), 7, 19),
			new Default(I(2, 2), 7, 6),
			new Default(I(1, 2), 7, 17),
			new Default(I(3, 2), 7, 18),
		},
		new Start(7, 2)),
		new Level
		(5, 6,
		Goals(4, 0, 10, 9, 11, 15),
		"Smoking is just Nasty!",
		new Default[] {
			new Default(0, 0, 4, 1, 1, 1, 4, -1),
			new Default(I(4, 0), 11, -1),
			new Default(13, I(0, 1), I(0, 2), I(0, 3), I(0, 4), I(0, 5), I(1, 1), I(1, 2), I(1, 3), I(1, 4), I(2, 1), I(2, 2), I(3, 1), I(3, 5), I(4, 2), I(4, 3), I(4, 4), I(4, 5)),
		},
		new Start(3, -1),
		Odds(O(9, 1), O(0, 3))),
		new Level
		(6, 4,
		Goals(3, 20, 4, 0, 3, 60),
		"Have a Party!\nAvoid Nasty!",
		new Default[] {
			new Default(0, 1, 1, 3, 1, 1, 4, -1),
			new Default(0, 0, 6, 4, 5, 3, 13, -1),
			new Default(3, 0, 5, 4, 1, 1, 8, -1),
			new Default(5, 1, 6, 3, 1, 1, 8, -1),
			new Default(1, 0, 3, 4, 1, 1, 4, -1),
		},
		new Start(Odds(O(0, 2), O(8, 1)), 2)),
		new Level
		(6, 5,
		Goals(6, 30, 27, 5, 19, 45),
		"This jolly old snowman could melt if you don't keep things cold!",
		new Default[] {
			new Default(13, I(0, 0), I(0, 4), I(4, 0), I(4, 4), I(5, 0), I(5, 1), I(5, 3), I(5, 4)),
			new Default(3, I(2, 3), I(4, 3), I(1, 1), I(2, 0), I(3, 0)),
			new Default(11, I(3, 2), I(4, 2), I(5, 2)),
		},
		new Start(5, -1)),
		new Level
		(6, 4,
		Goals(6, 12, 8, 0, 9, 2),
		"Don't drink and drive!\nYou'll spin out of control!",
		new Default[] {
			new Default(13, I(0, 0), I(0, 3), I(2, 0), I(3, 0), I(4, 3), I(5, 0), I(5, 3)),
			new Default(I(3, 3), 5, -1),
			new Default(1, 10, I(1, 0), I(4, 0)),
		},
		new Start(7, -1),
		Odds(O(7, 4), O(5, 1))),
		new Level
		(5, 6,
		Goals(2, 10, 10, 6, 10, 5),
		"Watch where you swap!",
		new Default[] {
			new Default(0, 5, 5, 6, 2, 1, 1, 11),
			new Default(1, 5, 5, 6, 2, 1, 1, 16),
			new Default(0, 3, 5, 4, 2, 1, 1, 15),
			new Default(1, 3, 5, 4, 2, 1, 1, 10),
			new Default(0, 4, 5, 5, 1, 1, 6, -1),
			new Default(0, 0, 2, 3, 1, 1, 13, -1),
			new Default(3, 0, 5, 3, 1, 1, 13, -1),
		},
		new Start(7, 0),
		Odds(O(5, 1), O(7, 4))),
		new Level
		(5, 6,
		Goals(4, 0, 0, 10, 24, 0),
		"Put this on!\nC'mon! It'll be a gas!",
		new Default[] {
			new Default(13, I(0, 0), I(0, 1), I(0, 5), I(1, 0), I(1, 1), I(2, 0), I(4, 5)),
			new Default(4, I(1, 3), I(2, 3), I(4, 3), I(3, 0), I(4, 0)),
		},
		new Start(3, -1),
		Odds(O(0, 3), O(9, 1))),
	};

	/// <summary>
	/// Puzzle sequence, read through puzzleidx. Every entry's Goals list begins with the pair (5,
	/// 0), so mode is 5 and goal is 0 for all of them. Where two Defaults name the same cell, the
	/// later one wins. In the second entry, (1, 2) is set with force 18 and again with 26, and it
	/// ends at 26.
	/// </summary>
	public static Level[] puzzles = new Level[]
	{
		new Level
		(3, 5,
		Goals(5, 0, 8, 3, 8, 2),
		"Can you clear the island?",
		new Default[] {
			new Default(13, I(0, 1), I(0, 2), I(0, 3), I(2, 1), I(2, 2), I(2, 3), I(2, 4)),
			new Default(2, 12, I(0, 4), I(1, 3)),
			new Default(2, 17, I(1, 4), I(0, 0)),
			new Default(I(1, 2), 2, 18),
			new Default(I(1, 1), 2, 5),
			new Default(I(1, 0), 2, 6),
			new Default(I(2, 0), 2, 19),
		}),
		new Level
		(3, 5,
		Goals(5, 0, 8, 4, 8, 2),
		"Hopefully you won't blow a fuse",
		new Default[] {
			new Default(13, I(0, 3), I(1, 3), I(1, 1), I(2, 1)),
			new Default(2, 6, I(0, 1), I(2, 0)),
			new Default(I(1, 2), 2, 18),
			new Default(I(0, 4), 9, 20),
			new Default(I(1, 4), 2, 22),
			new Default(I(2, 4), 2, 21),
			new Default(I(1, 2), 2, 26),
			new Default(I(0, 2), 2, 22),
			new Default(I(0, 0), 2, 21),
			new Default(I(2, 2), 2, 23),
			new Default(I(1, 0), 11, 19),
			new Default(I(2, 3), 2, 14)
		}),
		new Level
		(3, 5,
		Goals(5, 0, 8, 0, 17, 0),
		"Three French Hens",
		new Default[] {
			new Default(13, I(0, 1), I(1, 1), I(0, 2), I(0, 3), I(1, 3)),
			new Default(11, 20, I(0, 0), I(0, 4)),
			new Default(9, 12, I(2, 2)),
			new Default(0, 19, I(1, 0), I(2, 4)),
			new Default(0, 17, I(2, 0), I(2, 1)),
			new Default(2, 6, I(1, 4)),
			new Default(0, 10, I(1, 2)),
			new Default(0, 18, I(2, 3))
		}),
		new Level
		(3, 5,
		Goals(5, 0, 8, 4, 8, 3),
		"Four score and Seven years ago",
		new Default[] {
			new Default(13, I(0, 0), I(1, 0), I(0, 1), I(1, 1), I(1, 3), I(1, 4)),
			new Default(2, 19, I(1, 2), I(2, 4)),
			new Default(2, 20, I(0, 4), I(2, 3)),
			new Default(2, 12, I(2, 0), I(2, 1)),
			new Default(I(2, 2), 1, 23),
			new Default(I(0, 2), 1, 24),
			new Default(I(0, 3), 2, 5)
		}),
		new Level
		(3, 5,
		Goals(5, 0, 17, 0, 8, 3),
		"5 Golden Rings!!",
		new Default[] {
			new Default(13, I(2, 3), I(1, 3), I(1, 1), I(0, 1)),
			new Default(2, 17, I(2, 4), I(2, 2)),
			new Default(I(0, 2), 1, 24),
			new Default(I(0, 4), 1, 22),
			new Default(I(1, 4), 2, 12),
			new Default(I(1, 2), 2, 13),
			new Default(I(2, 1), 2, 5),
			new Default(I(2, 0), 2, 16),
			new Default(I(1, 0), 2, 6),
			new Default(I(0, 0), 2, 22),
			new Default(I(0, 3), 0, 14)
		}),
		new Level
		(3, 5,
		Goals(5, 0, 8, 5, 21, 2),
		"Six! Pick up sticks!",
		new Default[] {
			new Default(13, I(1, 1), I(1, 3), I(2, 3)),
			new Default(2, 12, I(0, 4), I(0, 0)),
			new Default(2, 21, I(1, 4), I(1, 2)),
			new Default(2, 22, I(0, 3), I(2, 4)),
			new Default(I(0, 2), 2, 19),
			new Default(I(2, 2), 1, 21),
			new Default(I(0, 1), 2, 24),
			new Default(I(1, 0), 1, 8),
			new Default(I(2, 1), 1, 11),
			new Default(I(2, 0), 2, 6),
		}),
		new Level
		(3, 5,
		Goals(5, 0, 8, 3, 12, 3),
		"Lucky number Seven",
		new Default[] {
			new Default(13, I(0, 0), I(1, 0), I(0, 1), I(0, 2), I(1, 1), I(0, 3), I(1, 3)),
			new Default(I(0, 4), 11, 5),
			new Default(I(1, 2), 2, 12),
			new Default(I(1, 4), 2, 19),
			new Default(I(2, 0), 2, 17),
			new Default(I(2, 1), 1, 10),
			new Default(I(2, 2), 1, 11),
			new Default(I(2, 3), 2, 5),
			new Default(I(2, 4), 2, 21),
		}),
		new Level
		(3, 5,
		Goals(5, 0, 8, 5, 7, 9),
		"Good lock",
		new Default[] {
			new Default(12, I(1, 1), I(1, 3)),
			new Default(2, 21, I(0, 4), I(1, 0)),
			new Default(2, 12, I(0, 0), I(2, 0)),
			new Default(I(2, 2), 2, 23),
			new Default(I(0, 2), 2, 30),
			new Default(I(0, 3), 2, 22),
			new Default(I(0, 1), 2, 6),
			new Default(I(1, 2), 1, 28),
			new Default(I(1, 4), 2, 24),
			new Default(I(2, 4), 2, 18),
			new Default(I(2, 3), 2, 5),
			new Default(I(2, 1), 2, 17),
		}),
		new Level
		(3, 5,
		Goals(5, 0, 8, 2, 12, 3),
		"When I was 9 a pair of monsters just like these lived under my bed",
		new Default[] {
			new Default(13, I(1, 1)),
			new Default(12, I(0, 1), I(1, 3)),
			new Default(6, 28, I(0, 2)),
			new Default(6, 18, I(0, 4), I(2, 4)),
			new Default(7, 20, I(1, 4)),
			new Default(7, 32, I(1, 2)),
			new Default(11, 12, I(2, 0)),
			new Default(4, 20, I(2, 3)),
			new Default(4, 21, I(0, 3)),
			new Default(1, 17, I(2, 1)),
			new Default(6, 31, I(2, 2)),
			new Default(7, 24, I(0, 0)),
			new Default(7, 23, I(1, 0)),
		}),
		new Level
		(5, 5,
		Goals(5, 0, 12, 2, 8, 5),
		"Final puzzle",
		new Default[] {
			new Default(1, 0, 2, 5, 1, 1, 13, -1),
			new Default(3, 1, 4, 4, 1, 1, 12, -1),
			new Default(1, 12, I(0, 0)),
			new Default(5, 6, I(0, 1)),
			new Default(1, 19, I(0, 2)),
			new Default(5, 19, I(0, 4)),
			new Default(2, 29, I(2, 0), I(4, 1), I(2, 2)),
			new Default(2, 30, I(2, 1), I(4, 0), I(4, 2)),
			new Default(11, 6, I(2, 3)),
			new Default(2, 16, I(2, 4)),
			new Default(9, 20, I(0, 3)),
			new Default(1, 18, I(4, 3)),
			new Default(1, 20, I(3, 4)),
			new Default(4, 20, I(4, 4)),
			new Default(2, 15, I(3, 0)),
		})
	};

	/// <summary>
	/// Returns the board the active index points at. For game 0 with idx 3, and list longer than 3,
	/// this is list[2]. Once idx reaches list.Length or beyond, the last board is returned. At idx
	/// == list.Length that is the same element idx - 1 would give, and larger values are held
	/// there.
	/// </summary>
	public static Level Current()
	{
		if (game == 0)
		{
			if (idx < list.Length) return list[idx - 1];
			else return list[list.Length - 1];
		}
		else if (game == 1)
		{
			// Same rule on puzzles: puzzleidx 1 gives puzzles[0], and values of puzzles.Length or
			// more give the final puzzle.
			if (puzzleidx < puzzles.Length) return puzzles[puzzleidx - 1];
			else return puzzles[puzzles.Length - 1];
		}
		else return glossary;
	}

	/// <summary>
	/// Returns the board after Current by reading the index without the -1 offset. On the last
	/// board, idx is at least list.Length, so Next returns the same board as Current.
	/// </summary>
	public static Level Next()
	{
		if (game == 0)
		{
			// For idx below list.Length this is the element just after Current's list[idx - 1].
			if (idx < list.Length) return list[idx];
			else return list[list.Length - 1];
		}
		else if (game == 1)
		{
			// Mirrors the list case: puzzles[puzzleidx] until puzzleidx runs off the end, then the
			// last puzzle.
			if (puzzleidx < puzzles.Length) return puzzles[puzzleidx];
			else return puzzles[puzzles.Length - 1];
		}
		else return glossary;
	}

	#endregion
	#region inits

	/// <summary>
	/// Turns weighted pairs into a flat array in which each type appears count times, in argument
	/// order. Odds(O(9, 1), O(0, 2)) gives {9, 0, 0}, so an equal-chance pick over it yields 0 two
	/// times in three. A count of 0 or less adds nothing for that type.
	/// </summary>
	static int[] Odds(params Odd[] odds)
	{
		List<int> ints = new List<int>();
		foreach (Odd s in odds)
		{
			// Repeats the type count times; this repetition is what carries the weighting.
			for (int i = 0; i < s.count; i++)
			{
				ints.Add(s.type);
			}
		}

		// The array is passed on as a Start argument or as the during array.
		return ints.ToArray();
	}

	/// <summary>
	/// Count defaults to 1, so O(9) contributes one 9 to Odds.
	/// </summary>
	static Odd O(int type, int count = 1)
	{
		return new Odd(type, count);
	}

	/// <summary>
	/// Builds the cell position that Set reads as i.x and i.y when writing types and forces.
	/// </summary>
	static Idx2 I(int x, int y)
	{
		return new Idx2(x, y);
	}

	/// <summary>
	/// Reads the ints as consecutive pairs and makes one Goal per pair. Goals(0, 6, 10, 9, 12, 0)
	/// gives three Goals: (0, 6), (10, 9) and (12, 0). Set takes mode and goal from the first Goal
	/// only.
	/// </summary>
	static Goal[] Goals(params int[] input)
	{
		// Halving with >> 1 rounds down, so an odd-length input drops its last int. Goals(7) gives
		// an empty array.
		Goal[] goals = new Goal[input.Length >> 1];

		for (int i = 0; i < goals.Length; i++)
		{
			// i << 1 is 2i, so goal i takes input[2i] and input[2i + 1]; for i = 2 these are
			// input[4] and input[5].
			goals[i] = new Goal(input[i << 1], input[(i << 1) + 1]);
		}

		return goals;
	}



	/// <summary>
	/// Shared by every constructor. It fills in a missing Start and during, copies the goal header,
	/// builds both grids, then builds the preview. The grid steps must come before the preview,
	/// because the preview reads types. Every position named in a Default must lie within width ×
	/// height, since it is used directly as an array index.
	/// </summary>
	void Set(int width, int height, Goal[] goals, string note, Default[] defaults, Start start, int[] during)
	{

		// Replaces a missing Start with a default one; later steps read start.types and
		// start.force without a null check.
		if (start == null) start = new Start();

		// An empty params array means the caller gave no during values. The starting types are
		// reused as the same array reference, not a copy.
		if (during.Length == 0) during = start.types;

		this.start = start;
		this.during = during;
		this.goals = goals;
		this.size = new Idx2(width, height);
		this.note = note;

		// When goals is not null it must hold at least one entry, because goals[0] is read.
		// Goals() with fewer than two ints returns an empty array.
		if (goals != null)
		{
			mode = goals[0].mode;

			goal = goals[0].count;
		}

		// Fresh grids for every call, sized width × height and indexed [x, y].
		types = new int[width, height];
		forces = new int[width, height];

		// Sets every cell to type -1 and force start.force before any Default is applied, so cells
		// no Default reaches keep these values.
		for (int x = 0; x < width; x++)
		{
			for (int y = 0; y < height; y++)
			{
				types[x, y] = -1;
				forces[x, y] = start.force;
			}
		}

		// Defaults apply in array order, and each writes every position in its refs. A later
		// Default overwrites both type and force of a cell an earlier one already set.
		if (defaults != null)
		{
			foreach (Default d in defaults)
			{
				foreach (Idx2 i in d.refs)
				{
					types[i.x, i.y] = d.type;
					// A force of -1 means "use the level's start force" rather than a literal
					// value.
					if (d.force == -1)
					{
						forces[i.x, i.y] = start.force;
					}
					else
					{
						forces[i.x, i.y] = d.force;
					}
				}
			}
		}

		// Reused for every cell in the loop below.
		Color32 col;

		// One colour per cell, in the flat layout SetPixels32 expects.
		Color32[] colors = new Color32[width * height];

		for (int x = 0; x < width; x++)
		{
			for (int y = 0; y < height; y++)
			{
				// Types 12 and 13 are painted plain white and skip the jitter below.
				if (types[x, y] == 12 || types[x, y] == 13)
				{
					col = Color.white;
				}
				else
				{
					int type;

					// For an unset cell (-1), a type is drawn from start.types with
					// Tile.PickRandom. A drawn or assigned type of 8 takes a random entry of
					// Tile.WILD, and any other type indexes Tile.COLORS. The drawn type only
					// colours this pixel; types[x, y] stays -1.
					col = types[x, y] == -1 ? (type = Tile.PickRandom(start.types)) == 8 ? Tile.WILD[Random.Range(0, Tile.WILD.Length)] : Tile.COLORS[type] : types[x, y] == 8 ? Tile.WILD[Random.Range(0, Tile.WILD.Length)] : Tile.COLORS[types[x, y]];

					// Largest shift per channel is adjuster - 1, since Random.Range with ints
					// excludes the upper bound.
					int adjuster = 25;

					// A coin flip (Random.Range(0, 2) yields 0 or 1) chooses whether to raise or
					// lower the channel by 0 to 24, clamped to 0..255. For example, r = 250 raised
					// by 20 would be 270 and is held at 255, while r = 10 lowered by 24 is held at
					// 0.
					if (Random.Range(0, 2) == 0) col.r = (byte)Mathf.Min(col.r + Random.Range(0, adjuster), 255);
					else col.r = (byte)Mathf.Max(col.r - Random.Range(0, adjuster), 0);

					// Green gets its own independent flip and amount, so channels can move in
					// opposite directions.
					if (Random.Range(0, 2) == 0) col.g = (byte)Mathf.Min(col.g + Random.Range(0, adjuster), 255);
					else col.g = (byte)Mathf.Max(col.g - Random.Range(0, adjuster), 0);

					// Blue is shifted the same way as red and green, giving each cell a slightly
					// different shade of its base colour.
					if (Random.Range(0, 2) == 0) col.b = (byte)Mathf.Min(col.b + Random.Range(0, adjuster), 255);
					else col.b = (byte)Mathf.Max(col.b - Random.Range(0, adjuster), 0);
				}

				// Row-major with y as the row. On a 5×4 board, cell (3, 2) lands at 2 * 5 + 3 =
				// 13. SetPixels32 fills rows from the bottom, so y = 0 is the bottom row of the
				// preview.
				colors[y * width + x] = col;
			}
		}

		// RGB24 with no mipmaps. It needs exactly width * height pixels, which matches the colors
		// array.
		previewTex = new Texture2D(width, height, TextureFormat.RGB24, false);
		// Point filtering keeps each cell a hard-edged square when the tiny texture is drawn
		// large.
		previewTex.filterMode = FilterMode.Point;
		previewTex.SetPixels32(colors);
		// SetPixels32 only changes the CPU copy; Apply uploads it so the preview can be rendered.
		previewTex.Apply();
	}

	#endregion
}
