/*
 * Starts the game fresh and checks the Home scene's drawn buttons, textures and boxes. It also
 * checks how Player reads progress from the L, P, SK and DX PlayerPrefs keys.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void HomeMenuIsDrawn()
	{
		Session.Start();
		string screen = Session.Run("wait 3", "screen");
		Assert.StartsWith("scene Home", screen);
		for (int i = 0; i < 4; i++) Assert.Contains($"Button \"Home/Home_{i}\"", screen);
		Assert.Contains("Texture \"popup[0.5,0.17]\"", screen);
		Assert.Contains("Texture \"popup[0.5,0]\"", screen);
		Assert.Contains("Button \"Home.textures[10]\"", screen);
		Assert.Contains("Button \"Home.textures[4]\"", screen);
		Assert.Contains("Box \"5\"", screen);
		Assert.Contains("Box \"0\"", screen);
		tk2dSprite monster = Engine.Objects.Select(o => o.GetComponent<tk2dSprite>()).First(s => s && s.transform.childCount == 4);
		Assert.Equal(0f, monster.transform.position.x - Screen.width * 0.3f, 0);
	}

	[Fact]
	public void PlayerLoadReadsProgressSkipsAndStars()
	{
		Session.Start(("L0", 1), ("L1", 7), ("L3", 1), ("P0", 3), ("SK", 2), ("DX", 0));
		// L3 is set but L2 is not: scores[3] reads 0 and max[0] stops at 2. DX set to 0 still
		// makes deluxe true.
		Assert.Equal(2, Player.max[0]);
		Assert.Equal(0, Player.scores[3]);
		Assert.Equal(1 + 3 + 2, Player.stars);
		Assert.Equal(0, Player.max[1]);
		Assert.Equal(2, Player.skips);
		Assert.True(Player.deluxe);

		Session.Start();
		// A fresh start sets 5 skips and writes them to SK.
		Assert.Equal(5, Player.skips);
		Assert.Equal(5, PlayerPrefs.GetInt("SK"));
		Assert.Equal(-1, Player.max[1]);
		Assert.False(Player.deluxe);
	}
}
