using UnityEngine;

// After level 15 without Deluxe: what Deluxe opens, and the button that buys it.
public class BuyDX : Tutorial {
	
	protected override void OnGUI(){
		GUI.BeginGroup(new Rect(trim.x, trim.y, area, area));
		GUI.Label(new Rect(area * .05f, area * .1f, area * .9f, area * .2f), "Unlock Deluxe?", Fonts.titSty);
		GUI.Label(new Rect(area * .05f, area * .3f, area * .9f, area * .3f), "Unlock Deluxe now!\nOpen access to 45 more Levels!\nEarn more Stars!\nEarn more Puzzles!", Fonts.desStyCen);
		if (GUI.Button(new Rect(area * .25f, area * .65f, area * .5f, area * .15f), "Unlock Deluxe", Fonts.titSty)) Store.BuyDeluxe();
		GUI.EndGroup();
		
		base.OnGUI();
	}
}
