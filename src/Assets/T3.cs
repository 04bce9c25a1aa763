/*
 * Draws a static tutorial page for a new game mode: layered textures, a small badge with the
 * number 3 beside an icon, and a caption, all inside the trimmed square before the base GUI draws.
 */
using UnityEngine;

public class T3 : Tutorial {
	
	protected override void OnGUI(){
		GUI.BeginGroup(new Rect(trim.x, trim.y, area, area));
		GUI.DrawTexture(new Rect(area * .2f, area * 0f, area * .6f, area * .6f), textures[3], ScaleMode.StretchToFill);
		GUI.DrawTexture(new Rect(area * .25f, area * .05f, area * .5f, area * .5f), textures[0], ScaleMode.StretchToFill);
		GUI.Box(new Rect(area * .4f, area * .5f, area * .2f, area * .15f), textures[1], center);
		GUI.Box(new Rect(area * .4f, area * .5275f, area * .085f, area * .085f), textures[2], center);
		GUI.Label(new Rect(area * .475f, area * .5f, area * .1f, area * .15f), "3", Fonts.desStyCen);
		
		GUI.Label(new Rect(area * .1f, area * (portrait ? .7f : .625f), area * .8f, area * .3f), "New game mode!\nMatch 3 Boomys to defuse them and win!", Fonts.desStyCen);
		
		GUI.EndGroup();
		
		base.OnGUI();
	}
}
