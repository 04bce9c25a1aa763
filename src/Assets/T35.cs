/*
 * Draws a tutorial page for a timed mode: a clock whose two hands spin, part of the shake title
 * texture, and a countdown bar built from three slices with a fixed fill. Update advances seconds
 * and minutes, and OnGUI turns them into hand angles. Start creates the four GUI styles that OnGUI
 * relies on and loads Image.shake from Resources when it is not yet set.
 */
using UnityEngine;

public class T35 : Tutorial {

	public Texture2D[] TA_timer;
	public Texture2D[] TA_timerFront;
	
	private GUIStyle right_st;		//Right BoxStyle
	private GUIStyle left_st;		//Left BoxStyle

	private GUIStyle tback_st;		//Back Timmer Box
	private GUIStyle tfront_st;		//Front Timmer Box

	private float seconds;			//Rotation percent depending on seconds
	private float minutes;			//Rotation percent depending on Minutes

	protected override void Start(){
		base.Start();

		//Setup Boxes
		right_st = new GUIStyle();
		right_st.alignment = TextAnchor.MiddleRight;

		left_st = new GUIStyle();
		left_st.alignment = TextAnchor.MiddleLeft;

		tback_st = new GUIStyle();
		tfront_st = new GUIStyle();
		
		//Asign Random Initial Percents
		seconds = Random.Range(0f, 60f);
		minutes = Random.Range(0f, 60f);

		if (!Image.shake) Image.shake = Resources.Load("Menu/SHK") as Texture2D; //Fix Missing
	}

	//Update Percent Variables depending on the Times needed
	protected override void Update(){
		base.Update();

		// Angles are value % 60 * 6 degrees, so adding 120 units per second spins the seconds hand
		// two full turns a second, and 20 units per second turns the minutes hand once every three
		// seconds.
		seconds += Time.deltaTime * 120f;
		minutes += Time.deltaTime * 20f;
	}
	
	protected override void OnGUI(){
		GUI.BeginGroup(new Rect(trim.x, trim.y, area, area));

		//Back Clock
		GUI.DrawTexture(new Rect(area * .05f, area * .025f, area * .4f, area * .4f), textures[1], ScaleMode.StretchToFill);

		//Clock Hand In - Out Minutes
		GUIUtility.ScaleAroundPivot(new Vector2(.8f, .8f), new Vector2(area * .25f, area * .225f));
		// Scale and rotation share the clock's pivot, so the hand shrinks to 80% and spins in
		// place; resetting GUI.matrix afterwards keeps the next hand from inheriting this
		// transform.
		GUIUtility.RotateAroundPivot(minutes % 60f * 6f, new Vector2(area * .25f, area * .225f));
		GUI.DrawTexture(new Rect(area * .05f, area * .025f, area * .4f, area * .215f), textures[2], ScaleMode.ScaleToFit);
		GUI.matrix = Matrix4x4.identity;

		//Clock Hand In - Out Seconds
		GUIUtility.ScaleAroundPivot(new Vector2(.8f, .8f), new Vector2(area * .25f, area * .225f));
		GUIUtility.RotateAroundPivot(seconds % 60f * 6f, new Vector2(area * .25f, area * .225f));
		GUI.DrawTexture(new Rect(area * .05f, area * .025f, area * .4f, area * .215f), textures[2], ScaleMode.ScaleToFit);
		GUI.matrix = Matrix4x4.identity;

		//Front Clock
		GUI.DrawTexture(new Rect(area * .275f, area * .15f, area * .45f, area * .45f), textures[0], ScaleMode.StretchToFill);

		//Moving Shake Title
		GUI.DrawTextureWithTexCoords(new Rect(area * .175f, area * .05f, area * .4f, area * .175f), Image.shake, new Rect(.525f, 0, .475f, .225f));

		//Countdown Timer
		GUI.BeginGroup(new Rect(0f, area * .55f, area, area * .2f));

		// Timmer Calculations
		float leftEdge = portrait ? Screen.width * .02f : Screen.width * .01f;
		float leftMarker = .01f;
		// These inputs are constants, so the fill never changes: toKill = 20 / 3.03 ≈ 6.60, and
		// timePer ≈ (10.89 + 0.66) / 100 ≈ 0.1155, about 11.5% of the bar.
		float toKill = 20f / ((1 + leftMarker) * 3);
		float timePer = (toKill * (1 - leftMarker) * 10 * 10 / 60 + leftMarker * toKill * 10) / 100;
		
		int leftWidth = Mathf.RoundToInt(Screen.width * .05f);
		int middleWidth = Mathf.RoundToInt(area - Screen.width * .1f);
		
		// Left Square
		GUI.BeginGroup(new Rect(0, 0, leftWidth, Screen.height * .1f));
		// The group is only leftWidth wide and the left-aligned box is 40 times wider, so only the
		// left end of the image shows.
		GUI.Box(new Rect(0, 0, leftWidth * 40, Screen.height * .1f), TA_timer[0], left_st);
		GUI.EndGroup();
		
		// Middle Square
		GUI.BeginGroup(new Rect(leftWidth, 0, middleWidth, Screen.height * .1f));
		tback_st.normal.background = TA_timer[1];
		GUI.Box(new Rect(0f, 0f, middleWidth, Screen.height * .1f), string.Empty, tback_st);
		GUI.EndGroup();
		
		// Right Square
		GUI.BeginGroup(new Rect(leftWidth + middleWidth, 0, leftWidth, Screen.height * .1f));
		// Shifting the 40-wide box left by 39 widths with right alignment leaves only its right
		// end inside this group.
		GUI.Box(new Rect(-leftWidth * 39, 0f, leftWidth * 40, Screen.height * .1f), TA_timer[2], right_st);
		GUI.EndGroup();
		
		// Full Amount
		tfront_st.normal.background = TA_timerFront[Mathf.Min(1, 2)];
		// The fill is inset by leftEdge on both sides, starts 20.5% down the bar, and is 59% of
		// the bar's height.
		GUI.Box(new Rect(leftEdge, Screen.height * .1f * .205f, (area - leftEdge * 2) * timePer, Screen.height * .1f * .59f), string.Empty, tfront_st);

		GUI.EndGroup();

		//Time Countdown info
		GUI.Label(new Rect(area * .1f, area * (portrait ? .7f : .625f), area * .8f, area * .3f), "New game mode!\nYou only have 10 seconds to make 12 smiles!", Fonts.desStyCen);

		GUI.EndGroup();
		base.OnGUI();
	}

}
