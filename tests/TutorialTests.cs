/*
 * Walks the tutorial and extra scenes by tapping their buttons and reading the scene name from the
 * screen dump. The walks cover a level's T page and its E page before the level, a monster page,
 * Help running from T0 to Home, the pause menu's tutorial link, Thanks and Credits, and the BuyDX
 * store button.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	/// <summary>
	/// The screen dump starts with "scene" and the scene's name, so the second word is the name.
	/// </summary>
	static string Scene() => Session.Run("wait 0.5", "screen").Split(' ')[1];

	[Fact]
	public void ATutorialAndItsEPageComeBeforeTheLevel()
	{
		Session.OpenList(("L0", 1));
		Session.Tap("2");
		Assert.Equal("T1", Scene());
		// The first Arrow tap comes too soon and the scene stays T1; after 1.5 seconds the next
		// tap moves on.
		Session.Tap("Arrow");
		Assert.Equal("T1", Scene());
		Session.Run("wait 1.5");
		Session.Tap("Arrow");
		Assert.Equal("T1E", Scene());
		Session.Run("wait 2.5");
		Session.Tap("Arrow");
		Assert.Equal("Main", Scene());
		// Tapping 2 opened level index 1, and idx reads one past it.
		Assert.Equal(2, Level.idx);
	}

	[Fact]
	public void TMonsterShowsItsMonsterAndBuildsItAgain()
	{
		Session.Start();
		Load.Scene("T6");
		string screen = Session.Run("wait 1", "screen");
		Assert.Contains("Label \"Wheezy\"", screen);
		Assert.Contains("Label \"" + TYPE.descriptions[3] + "\"", screen);
		tk2dSprite tile = Engine.Objects.Select(o => o.GetComponent<tk2dSprite>()).First(s => s && s.transform.childCount == 4);
		Assert.Equal(19, tile.spriteId);
		Assert.Equal(31, tile.transform.GetChild(1).GetComponent<tk2dSprite>().spriteId);

		Load.Scene("T2");
		Session.Run("wait 5.5");
		// T2 clears its tile, then builds one again a second later with sprite id 25.
		Assert.DoesNotContain(Engine.Objects, o => o.GetComponent<tk2dSprite>() && o.transform.childCount == 4);
		Session.Run("wait 1");
		tile = Engine.Objects.Select(o => o.GetComponent<tk2dSprite>()).First(s => s && s.transform.childCount == 4);
		Assert.Equal(25, tile.spriteId);
	}

	[Fact]
	public void HelpRunsThroughTheTutorialsToHome()
	{
		Session.Start();
		Session.Run("wait 3");
		Session.Tap("Home.textures[4]");
		Session.Run("wait 1");
		Session.Tap("Help");
		Assert.Equal("T0", Scene());
		Session.Tap("Arrow");
		Assert.Equal("T1", Scene());
		Session.Tap("Arrow");
		Assert.Equal("T1E", Scene());
		Load.Scene("T49");
		Session.Run("wait 1");
		Session.Tap("Arrow");
		Assert.Equal("Home", Scene());
		Load.Scene("T45");
		Session.Run("wait 1", "key Escape");
		Assert.Equal("Home", Scene());
	}

	[Fact]
	public void PauseMenuShowsTheLevelsTutorialAndComesBack()
	{
		Session.OpenList(("L0", 1), ("L1", 1), ("L2", 1), ("L3", 1));
		// The Label kind picks the list's 5 label rather than a Box drawn with the same text.
		Session.Tap("5", "Label");
		Session.Run("wait 0.5");
		Session.Tap("Arrow");
		Session.Run("wait 0.5");
		Session.Tap("Arrow");
		// The same waits and tap that Board.Open uses leave the intro. Escape then opens the pause
		// menu, whose M_6 shows the level's tutorial.
		Session.Run("wait 3.5", "tap 5 5", "wait 3", "key Escape");
		Session.Tap("Menu/M_6");
		Assert.Equal("T4", Scene());
		Session.Tap("Arrow");
		Assert.Equal("T4E", Scene());
		Session.Tap("Arrow");
		Assert.Equal("Main", Scene());
		Assert.Equal(5, Level.idx);
	}

	[Fact]
	public void ThanksAndCreditsLeadHome()
	{
		Session.Start();
		Load.Scene("Thanks");
		string screen = Session.Run("wait 1", "screen");
		Assert.Contains("Thanks.textures[0]", screen);
		Assert.DoesNotContain("Label \"Fuzzy\"", screen);
		Session.Tap("Arrow");
		Assert.Equal("Home", Scene());
		Load.Scene("Credits");
		Session.Run("wait 1");
		Session.Tap("Arrow");
		Assert.Equal("Home", Scene());
	}

	[Fact]
	public void BuyDXOffersDeluxeThroughTheStore()
	{
		Session.Start();
		Load.Scene("BuyDX");
		Session.Run("wait 1");
		// The first tap only asks Billing for deluxe. After Approve, the same tap unlocks it and
		// goes Home.
		Session.Tap("Unlock Deluxe");
		Assert.Contains("deluxe", Prime31.Billing.asked);
		Assert.False(Player.deluxe);
		Assert.Equal("BuyDX", Scene());
		Prime31.Billing.Approve("deluxe");
		Session.Tap("Unlock Deluxe");
		Assert.True(Player.deluxe);
		Assert.Equal("Home", Scene());
	}
}
