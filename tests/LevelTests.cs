/*
 * Checks the static level tables: the types and forces that Default entries lay on a board, the
 * cells a Default expands to, each level's goals and during counts, MODE_T lookups, and which
 * level Current and Next return for a given Level.game and index. The last test writes the static
 * Level.game and Level.idx itself and sets both back to 0 when done.
 */
using Xunit;

public class LevelTests
{
	[Fact]
	public void DefaultsSetTypesAndForces()
	{
		Level first = Level.list[0];
		Assert.Equal(2, first.size.x);
		Assert.Equal(3, first.size.y);
		Assert.Equal(16, first.forces[0, 0]);
		Assert.Equal(19, first.forces[1, 2]);
		Assert.Equal(11, first.forces[0, 2]);
		Assert.Equal(0, first.types[1, 1]);

		// A Default with force -1 takes the start's force; cells no Default names stay -1.
		Level boomy = Level.list[2];
		Assert.Equal(9, boomy.types[2, 2]);
		Assert.Equal(2, boomy.forces[2, 2]);
		Assert.Equal(12, boomy.types[2, 1]);
		Assert.Equal(-1, boomy.types[1, 1]);
		Assert.Equal(2, boomy.forces[1, 1]);
	}

	[Fact]
	public void DefaultRangesStepThroughCells()
	{
		// The expected refs step through x in the outer order and y in the inner: (0,0), (0,4),
		// (4,0), (4,4).
		Default corners = new Default(0, 0, 5, 5, 4, 4, 13);
		Assert.Equal(new[] { new Idx2(0, 0), new Idx2(0, 4), new Idx2(4, 0), new Idx2(4, 4) }, corners.refs);
		// The expected refs match cell numbers 1, 3, ... 23 read on a width of 5 as (n / 5, n %
		// 5): 12 cells, where 1 gives (0,1) and 23 gives (4,3). With no force argument, force
		// stays -1.
		Default run = new Default(1, 25, 2, 5, 9);
		Assert.Equal(12, run.refs.Length);
		Assert.Equal(new Idx2(0, 1), run.refs[0]);
		Assert.Equal(new Idx2(4, 3), run.refs[11]);
		Assert.Equal(-1, run.force);
	}

	[Fact]
	public void GoalsAndOddsComeInPairs()
	{
		Level level = Level.list[2];
		Assert.Equal(3, level.goals.Length);
		Assert.Equal(0, level.mode);
		Assert.Equal(6, level.goal);
		Assert.Equal(new[] { 9, 0, 0 }, level.during);
		Assert.Equal(new[] { 0 }, Level.list[0].during);

		Goal notBoomy = level.goals[1];
		Assert.Equal(10, notBoomy.mode);
		Assert.Equal(9, notBoomy.count);
		Assert.True(notBoomy.reach);
		Assert.Equal(3, notBoomy.type);
		Assert.True(notBoomy.longbar);
		Assert.False(notBoomy.details);

		Goal smiles = level.goals[0];
		Assert.False(smiles.reach);
		Assert.Equal(1, smiles.type);
		Assert.False(smiles.longbar);
		Assert.True(smiles.details);

		Assert.Equal(2, MODE_T.Get(8));
		Assert.Equal(4, MODE_T.Get(11));
		Assert.True(MODE_T.CheckIfReachable(32));
		Assert.False(MODE_T.CheckIfReachable(12));
	}

	[Fact]
	public void CurrentAndNextFollowTheIndex()
	{
		// Current returns list[idx - 1] and Next returns list[idx]: with idx 1 they are list[0]
		// and list[1], and at idx = list.Length Current gives the last level.
		Level.game = 0;
		Level.idx = 1;
		Assert.Same(Level.list[0], Level.Current());
		Assert.Same(Level.list[1], Level.Next());
		Level.idx = Level.list.Length;
		Assert.Same(Level.list[Level.list.Length - 1], Level.Current());
		Level.game = 1;
		Level.puzzleidx = 2;
		Assert.Same(Level.puzzles[1], Level.Current());
		Level.game = 3;
		Assert.Same(Level.glossary, Level.Current());
		Level.game = 0;
		Level.idx = 0;
	}
}
