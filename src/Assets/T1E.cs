/*
 * Loops a tutorial animation in which a finger slides up and down beside an emoji whose face turns
 * between sideways and upright, under a caption about swiping while a tile is dragged. Start
 * schedules AnimateUp, and AnimateUp and AnimateDown each schedule the other one second later, so
 * the cycle repeats indefinitely. Their iTween value tweens write percent and rotation through
 * SetPercent and SetRotation, and OnGUI reads both every frame to place the moving finger and
 * rotate the emoji.
 */
using System;
using UnityEngine;

public class T1E : Tutorial
{
	public Texture2D fuzzy;					//Emoji Full Texture
	public Texture2D frown;					//Frown Image
	public Texture2D pointer;				//Pointer Indecator
	public Texture2D finger;				//Image of a Finger

	public Texture2D[] arrows;				//Texture Array of all Arrows needed to show in order

	private float percent;					//Eyes and Finger movement Percent
	private float rotation = 90f;			//Emoji Rotation to Steady, or flatten it.

	protected override void Start()
	{
		base.Start();
		// require starts true only when the tutorial was not opened from home; AnimateUp clears it
		// later.
		require = !fromHome;
		Invoke("AnimateUp", .5f);
	}
	
	protected override void OnGUI()
	{
		//Total Area and Rect
		GUI.BeginGroup(new Rect(trim.x, trim.y, area, area));
		GUI.BeginGroup(new Rect(area * .1f, area * .35f, area * .3f, area * .3f));
		// Rotates everything drawn in this emoji group around its centre, which is half of the .3
		// area box; at 90 the face is drawn on its side and at 0 it is upright.
		GUIUtility.RotateAroundPivot(rotation, new Vector2(area * .15f, area * .15f));

		GUI.DrawTexture(new Rect(0, 0, area * .3f, area * .3f), fuzzy, ScaleMode.ScaleToFit);

		GUI.Box(new Rect(area * .05f, area * .05f, area * .08f, area * .08f), textures[0], center);
		GUI.DrawTexture(new Rect(area * .06f, area * .0575f, area * .055f, area * .055f), textures[1], ScaleMode.StretchToFill);
		GUI.Box(new Rect(area * .175f, area * .05f, area * .08f, area * .08f), textures[0], center);
		GUI.DrawTexture(new Rect(area * .185f, area * .0575f, area * .055f, area * .055f), textures[1], ScaleMode.StretchToFill);

		GUI.DrawTexture(new Rect(area * .03f, area * .165f, area * .24f, area * .24f), frown, ScaleMode.ScaleToFit);
		// Resetting the matrix before the groups close keeps the emoji rotation from carrying over
		// to the fingers and caption drawn afterwards.
		GUI.matrix = Matrix4x4.identity;

		GUI.EndGroup();
		GUI.EndGroup();

		//Finger Animation
		GUIUtility.RotateAroundPivot(200f, new Vector2(trim.x + area * .275f, trim.y + area * .5f));
		// This first finger is drawn under a fixed 200 degree rotation and never moves, and the
		// matrix is reset right after it.
		GUI.DrawTexture(new Rect(trim.x + area * .275f, trim.y - area * .2f, area * .7f, area * .7f), finger, ScaleMode.ScaleToFit);
		GUI.matrix = Matrix4x4.identity;

		// percent runs from 0 to 1, so the second finger rises by up to 27.5% of area; with area
		// 800 and percent .5 it sits 110 pixels above its rest position.
		Vector2 move = new Vector2(0f, area * -.275f) * percent;

		GUI.DrawTexture(new Rect(move.x + trim.x + area * .625f, move.y + trim.y - area * .05f, area * .7f, area * .7f), finger, ScaleMode.ScaleToFit);

		//Swip Text Info
		GUI.Label(new Rect(trim.x + area * .1f, trim.y + area * (portrait ? .7f : .625f), area * .8f, area * .3f), "Or Swipe while a Tile is being dragged", Fonts.desStyCen);

		base.OnGUI();
	}

	void AnimateUp()
	{
		// The first call comes at about 0.5s, so require is cleared only on the second AnimateUp,
		// roughly 2.5s after load.
		if (Time.timeSinceLevelLoad >= 1f) require = false;

		//Finger Moves Up
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.5f, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "SetPercent"));

		//Emoji Eyes Open
		iTween.ValueTo(gameObject, iTween.Hash("from", 90f, "to", 0f, "time", 0.25f, "onupdate", "SetRotation", "delay", 0.15f));

		// AnimateUp and AnimateDown alternate one second apart, so one full up and down loop takes
		// two seconds.
		Invoke("AnimateDown", 1f);
	}

	void AnimateDown()
	{
		//Finger Moves Down
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.5f, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "SetPercent"));

		//Emoji Eyes Open
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 90f, "time", 0.25f, "onupdate", "SetRotation", "delay", 0.15f));

		Invoke("AnimateUp", 1f);
	}

	private void SetRotation(float newVal)
	{
		rotation = newVal;
	}

	private void SetPercent(float newVal)
	{
		percent = newVal;
	}
}
