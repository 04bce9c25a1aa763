/*
 * Opens the Glossary from Home's popup and checks that every name in TYPE.names is listed. Tapping
 * the Boomy cell shakes it, plays a Fizz sound and shows its description and pictures. A second
 * tap on another cell pushes the old text off before the Chainy description appears. Both the Home
 * button and Escape return to Home.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GlossaryTests
{
	[Fact]
	public void GlossaryShowsEveryMonsterAndDescribesATappedOne()
	{
		Session.Start();
		Session.Run("wait 3");
		Session.Tap("popup[0.5,0]");
		string screen = Session.Run("wait 3", "screen");
		Assert.StartsWith("scene Glossary", screen);
		Assert.Contains("Label \"Tap a monster to find out more\"", screen);
		foreach (string name in TYPE.names) Assert.Contains($" {name}(", screen);

		// The tile is fetched before the tap so that the iTween check below looks at this exact
		// object.
		Tile boomy = Board.At(1, 0);
		Session.Run("tap " + Board.Cell(1, 0), "wait 0.1");
		Assert.NotNull(boomy.getGameObject().GetComponent<iTween>());
		Assert.Contains(Sound.Played(), s => s.StartsWith("Sounds/Fizz_"));
		screen = Session.Run("wait 1", "screen");
		Assert.Contains("Label \"" + TYPE.descriptions[9] + "\"", screen);
		Assert.Contains("Texture \"Title/PartyBoomy[0,0]\"", screen);
		Assert.Equal(5, screen.Split('\n').Count(l => l.Contains("Box \"Glossary.boomy\"")));
		Assert.Contains("Box \"Glossary.explosion\"", screen);

		Session.Run("tap " + Board.Cell(1, 1), "wait 0.3");
		Drawn old = Session.Find(TYPE.descriptions[9]);
		Session.Run("wait 0.2");
		// Within 0.2 s the Boomy text is either gone or its centre has a larger y, so it is moving
		// away.
		Assert.True(Session.Find(TYPE.descriptions[9]) == null || Session.Find(TYPE.descriptions[9]).center.y > old.center.y);
		Assert.Contains("Label \"" + TYPE.descriptions[1] + "\"", Session.Run("wait 1", "screen"));
		Assert.Contains("Texture \"Title/FuzzyChainy[0,0]\"", Session.Run("screen"));

		Session.Tap("Home");
		Assert.StartsWith("scene Home", Session.Run("wait 1", "screen"));
		Load.Scene("Glossary");
		Session.Run("wait 1", "key Escape");
		Assert.StartsWith("scene Home", Session.Run("wait 1", "screen"));
	}
}
