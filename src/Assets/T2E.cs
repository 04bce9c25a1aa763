/*
 * Draws a static tutorial page that explains level goals, taking the number of goal rows from the
 * third entry of Level.list. Start builds a right-aligned style and three description strings, and
 * OnGUI uses them to lay out a score indicator, one row per goal and a caption.
 */
using UnityEngine;

public class T2E : Tutorial {

	private Level current;		//Current Level Setup
	private GUIStyle right;		//BoxStyle alligned Right
	private string[] goalInfo;	//String Array Containing All Level Goal Descriptions

	protected override void Start(){
		base.Start();
		current = Level.list[2];

		//Align Right
		right = new GUIStyle();
		right.alignment = TextAnchor.MiddleRight;

		//Setting Goal Descriptions
		goalInfo = new string[3];
		goalInfo[0] = "This is the main Goal you must complete";
		goalInfo[1] = "This is an optional Goal";
		goalInfo[2] = "This is just another optional Goal";
	}
	
	protected override void OnGUI(){
		GUI.BeginGroup(new Rect(trim.x, trim.y, area, area));

		//Main Score Indicator
		GUI.DrawTexture(new Rect(area * .25f, area * .1f, area * .25f, area * .25f), textures[4], ScaleMode.StretchToFill);
		GUI.DrawTexture(new Rect(area * .5f, area * .1f, area * .25f, area * .25f), textures[5], ScaleMode.StretchToFill);

		//Goals
		GUI.BeginGroup(new Rect(0, area * .275f, area, area * .5f));
		// Each row is the goal band's height divided by 3.5; with area 700 the band is 350 and
		// each row is 100 pixels high.
		float h = area * .5f / 3.5f;
		// goalInfo holds three texts, so each goal index used here must be below three.
		for (int g = 0; g < current.goals.Length; g ++) {
			GUI.BeginGroup(new Rect(0f, h * g, area, h));
			Rect r = new Rect(0f, 0f, Mathf.Round(area * .81f / 5), Mathf.Round(area * .81f / 5));
			for (int i = 0; i < 5; i++) {
				GUI.Box(r, textures[i == 0 ? 6 : i == 4 ? 8 : 7], center);
				// Rounding at each step keeps the five boxes edge to edge; with area 700 each box
				// is round(113.4) = 113 wide, and the row ends at 565.
				r.x = Mathf.Round(r.x + r.width);
			}
			GUI.Label(new Rect(area * .05f, 0f, area * .75f, h), goalInfo[g], Fonts.desStyLef);
			GUI.Box(new Rect(area * .85f, 0f, area * .15f, h), textures[1], right);
			// Only rows after the first get the extra textures[3] box, matching the optional-goal
			// texts.
			if (g > 0) GUI.Box(new Rect(area * .3f, h * .7f, area * .15f, area * .15f), textures[3], center);
			GUI.EndGroup();
		}

		GUI.EndGroup();
		
		//Swip Text Info
		GUI.Label(new Rect(area * .1f, area * (portrait ? .7f : .625f), area * .8f, area * .3f), "All Levels from 3 on have optional goals\nComplete goals to unlock Puzzles!", Fonts.desStyCen);
		
		GUI.EndGroup();

		base.OnGUI();
	}
}
