/*
 * Scrolls two columns of boxes at the screen edges in opposite directions behind a central
 * picture, a counter box showing 5 and a caption. Update advances both offsets at a speed set once
 * in Start from longSide, and OnGUI wraps each box position back onto the screen.
 */
using UnityEngine;

public class T10 : Tutorial {
	float chain1, chain2, chainSpeed;
	
	protected override void Start() {
		base.Start();
		
		// Speed is 50 pixels per second per 1024 pixels of longSide, e.g. longSide 2048 gives 100.
		chainSpeed = (longSide/1024f) * 50f;
	}
	
	protected override void Update() {
		base.Update();
		// The offsets grow without bound; OnGUI wraps them when drawing.
		chain1 += chainSpeed * Time.deltaTime;
		chain2 -= chainSpeed * Time.deltaTime;
	}
	
	protected override void OnGUI() {
		int count = portrait ? 6 : 4;
		// Integer division, e.g. height 768 in landscape gives 4 rows of side 192; the loops draw
		// count+2 boxes so the wrap gap stays covered.
		int side = Screen.height/count;
		for(int i = 0; i < count+2; i++) {
			int val = (int)(side*i + chain1);
			// The wrap period is Screen.height+side, so a box leaving the bottom reappears one
			// side above the top.
			while(val > Screen.height)
				val -= Screen.height + side;
			GUI.Box(new Rect(side*0.1f, val, side, side), textures[3], center);
		}
		for(int i = -2; i < count; i++) {
			int val = (int)(side*i + chain2);
			// Mirror of the left column: chain2 falls, so boxes rising past -side jump down by the
			// same period.
			while(val < -side)
				val += Screen.height + side;
			GUI.Box(new Rect(Screen.width-side*1.1f, val, side, side), textures[3], center);
		}
	
		GUI.BeginGroup(new Rect(trim.x, trim.y, area, area));
		
		GUI.DrawTexture(new Rect(area*0.25f, area*0.05f, area*0.5f, area*0.5f), textures[0], ScaleMode.StretchToFill);
		
		GUI.Box(new Rect(area*0.4f, area*0.5f, area*0.2f, area*0.15f), textures[1], center);	
		GUI.Box(new Rect(area*0.4f, area*0.5275f, area*0.085f, area*0.085f), textures[2], center);
		GUI.Label(new Rect(area*0.475f, area*0.5f, area*0.1f, area*0.15f), "5", Fonts.desStyCen);
		
		GUI.Label(new Rect(area*0.1f, area*(portrait?0.7f:0.625f), area*0.8f, area*0.3f), "New game mode!\nMatch 5 Chainys to unlock them and win!", Fonts.desStyCen);
		
		GUI.EndGroup();
		
		base.OnGUI();
	}
}
