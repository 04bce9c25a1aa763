/*
 * Runs a looping tutorial animation in which a finger texture presses a rotating tile and a tap
 * ring pops, while OnGUI draws it all from three fields. FingerCoroutine starts a finger push-in
 * tween every 2 seconds. When each push ends, DoneFinger adds a 90 degree rotation tween, an
 * elastic tap tween and a finger pull-back tween. ResetTap shrinks the ring and may clear require.
 * The Set methods are iTween onupdate targets that copy tween values into rotation, finger and
 * tap.
 */
using UnityEngine;
using System.Collections;

public class T1 : Tutorial {
	public Texture2D fuzzy, frown, pointer, click, fingerTex, tapTex;
	float rotation, finger, tap;
	
	protected override void Start() {
		base.Start();
		// require starts true unless fromHome is set, and only ResetTap clears it.
		require = !fromHome;
		
		// Started by name so it can be stopped by name; the loop inside never exits on its own.
		StartCoroutine("FingerCoroutine");
	}
	
	protected override void OnGUI() {
		GUI.BeginGroup(new Rect(trim.x, trim.y, area, area));
		
		GUI.BeginGroup(new Rect(area*0.35f, area*0.35f, area*0.3f, area*0.3f));
		// The pivot is half of the 0.3*area group size, so the tile spins about its own centre;
		// the matrix must be reset before the group ends or later drawing would rotate too.
		GUIUtility.RotateAroundPivot(rotation, new Vector2(area*0.15f, area*0.15f));
		GUI.DrawTexture(new Rect(0,0, area*0.3f, area*0.3f), fuzzy, ScaleMode.ScaleToFit);
		
		GUI.Box(new Rect(area*0.035f, area*0.05f, area*0.085f, area*0.085f), textures[0], center);
		GUI.DrawTexture(new Rect(area*0.05f, area*0.06f, area*0.06f, area*0.06f), textures[1], ScaleMode.StretchToFill);
		
		GUI.Box(new Rect(area*0.18f, area*0.05f, area*0.085f, area*0.085f), textures[0], center);
		GUI.DrawTexture(new Rect(area*0.19f, area*0.06f, area*0.06f, area*0.06f), textures[1], ScaleMode.StretchToFill);
		
		GUI.DrawTexture(new Rect(area*0.03f, area*0.165f, area*0.24f, area*0.24f), frown, ScaleMode.ScaleToFit);
		
		GUI.matrix = Matrix4x4.identity;
		GUI.EndGroup();
		
		// tap rises 0 to 1 with elastic overshoot and then falls back to 0, so the ring scales
		// from the area centre and is skipped entirely at zero.
		if(tap > 0) {
			GUIUtility.ScaleAroundPivot(new Vector2(tap, tap), new Vector2(area*0.5f, area*0.5f));
			GUI.DrawTexture(new Rect(area*0.35f, area*0.35f, area*0.3f, area*0.3f), tapTex, ScaleMode.StretchToFill);
			
			GUI.matrix = Matrix4x4.identity;
		}
	
		GUI.EndGroup();
		
		// At finger 0 the texture sits 0.65*area right and 0.35*area up; at 1 it has moved
		// 0.2*area left and down, e.g. area 500 moves x offset 325 to 225.
		GUI.DrawTexture(new Rect(trim.x+area*0.65f - area*0.2f*finger, trim.y - area*0.35f + area*0.2f*finger, area*0.7f, area*0.7f), fingerTex, ScaleMode.ScaleToFit);
		
		GUI.Label(new Rect(trim.x+area*0.1f, trim.y+area*(portrait?0.7f:0.625f), area*0.8f, area*0.3f), "Tap a Tile to rotate it clockwise", Fonts.desStyCen);
		
		
		base.OnGUI();
	}
	
	IEnumerator FingerCoroutine() {
		while(true) {
			iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "easetype", iTween.EaseType.easeInExpo, "onupdate", "SetFinger", "oncomplete", "DoneFinger"));
			
			yield return new WaitForSeconds(2);
		}
	}
	
	void DoneFinger() {
		// Tweens from the current angle to 90 more, so rotation keeps accumulating: 0, 90, 180,
		// and so on.
		iTween.ValueTo(gameObject, iTween.Hash("from", rotation, "to", rotation + 90, "onupdate", "SetRotation", "easetype", iTween.EaseType.easeOutExpo));
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.5f, "onupdate", "SetTap", "easetype", iTween.EaseType.easeOutElastic, "oncomplete", "ResetTap"));
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "easetype", iTween.EaseType.easeOutExpo, "onupdate", "SetFinger"));
	}
	
	void ResetTap() {
		// A tap that completes within the first second after level load leaves require untouched.
		if(Time.timeSinceLevelLoad >= 1)
			require = false;
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.25f, "onupdate", "SetTap", "easetype", iTween.EaseType.easeOutExpo));
	}
	void SetTap(float newVal) {
		tap = newVal;
	}
	void SetFinger(float newVal) {
		finger = newVal;
	}
	void SetRotation(float newVal) {
		rotation = newVal;
	}
}
