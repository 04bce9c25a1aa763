/*
 * Each test starts a session, sometimes with prefs from Won, waits for Home, then drives it with
 * taps, drags and keys and reads the text dump from the screen command. Together they cover Home's
 * routes: first play, the level and puzzle lists, locked levels bought with skips or Deluxe
 * through Prime31.Billing, the menu buttons, sound, Help and About, and the chain of Escape
 * presses.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HomeTests
{
	/// <summary>
	/// Prefs pairs passed to Session: Won(3) gives ("L0",1), ("L1",1), ("L2",1).
	/// </summary>
	static (string, int)[] Won(int levels) => Enumerable.Range(0, levels).Select(i => ("L" + i, 1)).ToArray();

	static string Screen() => Session.Run("wait 1", "screen");

	[Fact]
	public void FirstPlayGoesThroughT0IntoLevel1()
	{
		Session.Start();
		Session.Run("wait 3");
		Session.Tap("Home/Home_0");
		Assert.StartsWith("scene T0", Screen());
		Session.Tap("Arrow");
		// Scenes registers no T0E page, so the arrow takes Continue's numbered branch, with
		// fromHome unset, straight to Main.
		Assert.StartsWith("scene Main", Screen());
		Assert.Equal(1, Level.idx);
	}

	[Fact]
	public void LevelListShowsLevelsAndScrolls()
	{
		Session.OpenList(Won(1));
		string list = Screen();
		Assert.Contains("Label \"Select a Level\"", list);
		Assert.Contains("Label \"1\"", list);
		Assert.Contains("Texture \"Home.textures[7]\"", list);
		Assert.Contains("Texture \"Home.textures[6]\"", list);
		Assert.Contains("Texture \"2x3\"", list);
		Assert.Contains("Label \"Drag Tiles to make Smiles\"", list);
		// Two long upward drags scroll the list far enough that the first description has left the
		// screen.
		Session.Run("drag 240 700 240 100", "drag 240 700 240 100");
		string scrolled = Screen();
		Assert.DoesNotContain("Label \"Drag Tiles to make Smiles\"", scrolled);
		Assert.Contains("Label \"Jammy loves jam.\nHe's so totally jammed that he can't even rotate.\"", scrolled);
		Assert.StartsWith("scene Home", scrolled);
	}

	[Fact]
	public void OpenLevelsStartWithTheirTutorial()
	{
		Session.OpenList(Won(13));
		Session.Tap("2");
		Assert.StartsWith("scene T1", Screen());

		Session.OpenList(Won(13));
		Session.Run("drag 240 700 240 100", "drag 240 700 240 100");
		// After the same scroll, level 13 opens Main directly with no tutorial page in between.
		Session.Tap("13");
		Assert.StartsWith("scene Main", Screen());
		Assert.Equal(13, Level.idx);
	}

	[Fact]
	public void LockedLevelsAskForSkipsOrDeluxe()
	{
		Session.OpenList(Won(1));
		Session.Tap("Boomy short circuits.\nMatch a Smile with him before he explodes!");
		Assert.Contains("Label \"Skip a Level?\"", Screen());
		Session.Tap("Yes");
		// Taking the offered skip leaves 4 and stores L1 as 0, which opens the next entry, "3",
		// into T2.
		Assert.Equal(4, Player.skips);
		Assert.Equal(0, PlayerPrefs.GetInt("L1", -1));
		Session.Run("wait 2");
		Session.Tap("3");
		Assert.StartsWith("scene T2", Screen());

		// With SK at 0 the dialog offers to buy instead; skips stay 0 until Billing.Approve, and
		// only a second tap and Yes show 3.
		Session.OpenList(Won(1).Append(("SK", 0)).ToArray());
		Session.Tap("New game mode!\nDefuse 3 Boomys to win!");
		Assert.Contains("Label \"Buy Skips?\"", Screen());
		Session.Tap("Yes");
		Assert.Equal(0, Player.skips);
		Assert.Contains("3skip", Prime31.Billing.asked);
		Prime31.Billing.Approve("3skip");
		Session.Run("wait 1");
		Session.Tap("New game mode!\nDefuse 3 Boomys to win!");
		Session.Run("wait 1");
		Session.Tap("Yes");
		Assert.Equal(3, Player.skips);

		Session.OpenList(Won(16));
		Session.Run("drag 240 700 240 100", "drag 240 700 240 100");
		Session.Tap("Don't get cross eyed!");
		Assert.Contains("Label \"Unlock Deluxe?\"", Screen());
		Session.Tap("Yes");
		// Deluxe is not granted by the request alone; it needs the approved purchase and stores
		// the DX key.
		Assert.False(Player.deluxe);
		Prime31.Billing.Approve("deluxe");
		Session.Run("wait 1");
		Session.Tap("Don't get cross eyed!");
		Session.Run("wait 1");
		Session.Tap("Yes");
		Assert.True(Player.deluxe);
		Assert.True(PlayerPrefs.HasKey("DX"));
	}

	[Fact]
	public void PuzzleListCountsStarsToGo()
	{
		Session.Start(Won(5));
		Session.Run("wait 3");
		Session.Tap("popup[0.5,0.17]");
		string list = Screen();
		Assert.Contains("Label \"Can you clear the island?\"", list);
		Assert.Contains("Label \"10 to go\"", list);
		Session.Tap("1");
		Assert.StartsWith("scene TP", Screen());
		Assert.Equal(1, Level.game);
		Assert.Equal(0, Level.puzzleidx);
	}

	[Fact]
	public void MenuButtonsLeadWhereTheySay()
	{
		Session.Start(Won(1));
		Session.Run("wait 3");
		// Before any button is tapped, the dump must not contain Home.textures[15].
		Assert.DoesNotContain("Home.textures[15]", Session.Run("screen"));
		Session.Tap("Home.textures[12]");
		Assert.Contains("3skip", Prime31.Billing.asked);
		Session.Tap("Home.textures[5]");
		Assert.Contains("Label \"Unlock Deluxe?\"", Screen());
		Session.Run("key Escape", "wait 1");
		Session.Tap("Home/Home_0");
		Session.Tap("Home.textures[3]");
		Assert.DoesNotContain("Select a Level", Screen());
		Session.Tap("popup[0.5,0]");
		Assert.StartsWith("scene Glossary", Screen());
	}

	[Fact]
	public void SoundToggleIsKeptAndMusicFollowsTheScene()
	{
		Session.Start();
		Session.Run("wait 3");
		AudioSource[] music = Engine.Objects.First(o => o.name == "Music").GetComponents<AudioSource>();
		Assert.Equal("BassaIsland", music[0].clip.name);
		Session.Tap("Home.textures[10]");
		Assert.True(Play.mute);
		// Scenes.Keep gives Music two sources, and the mute covers both.
		Assert.True(music[0].mute && music[1].mute);
		Session.Restart();
		Session.Run("wait 3");
		Assert.True(Play.mute);
		Assert.Contains("Button \"Home.textures[11]\"", Session.Run("screen"));
		// Sound has to be on again here, because an AudioSource records a play in played only when
		// it is not muted.
		Session.Tap("Home.textures[11]");
		Assert.False(Play.mute);

		Load.Scene("Main");
		Session.Run("wait 1");
		music = Engine.Objects.First(o => o.name == "Music").GetComponents<AudioSource>();
		Assert.Equal("Dubakupado", music[1].clip.name);
		Assert.Contains("Dubakupado", music[1].played);
	}

	[Fact]
	public void HelpStartsTheTutorialsAndAboutShowsCredits()
	{
		Session.Start();
		Session.Run("wait 3");
		Session.Tap("Home.textures[4]");
		Assert.Contains("Label \"You Tapped on ?\"", Screen());
		Session.Tap("Help");
		Assert.StartsWith("scene T0", Screen());
		// Help sets fromHome, so later arrows step through Level.tutorialIds and end on Home.
		Assert.True(Tutorial.fromHome);

		Session.Start();
		Session.Run("wait 3");
		Session.Tap("Home.textures[4]");
		Session.Run("wait 1");
		Session.Tap("About");
		Assert.StartsWith("scene Credits", Screen());
		Session.Tap("Arrow");
		// Credits is neither numbered nor TP, so Continue sends it Home.
		Assert.StartsWith("scene Home", Screen());
	}

	[Fact]
	public void EscapeClosesThenAsksToExit()
	{
		Session.OpenList(Won(1));
		// The first Escape closes the list, the second asks to exit, the third dismisses that, and
		// the fourth asks again before Yes quits.
		Session.Run("wait 1", "key Escape");
		Assert.DoesNotContain("Select a Level", Screen());
		Session.Run("key Escape");
		Assert.Contains("Label \"Exit Game?\"", Screen());
		Session.Run("key Escape");
		Assert.DoesNotContain("Exit Game?", Screen());
		Session.Run("key Escape", "wait 1");
		Session.Tap("Yes");
		Assert.True(Application.quit);
	}
}
