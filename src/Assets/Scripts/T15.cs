/*
 * Same finger-and-tap loop as the other monster tutorials, but counts the completed tile
 * rotations. Every third count shakes the tile and bursts six particle copies. IncrementRotations
 * is the rotation tween's oncomplete target, and the count is the only state linking the tile
 * tween to the effects.
 */
using UnityEngine;
using Prime31;

public class T15 : TMonster {
	public Texture2D pointer, click, fingerTex, tapTex;
	float finger, tap;
	public GameObject particles;
	int rotations;
	
	protected override void Start() {			
		base.Start();
		
		showDetails = false;
		Step();
	}
	
	protected override void OnGUI() {
		GUI.BeginGroup(new Rect(trim.x, trim.y, area, area));
		
		if(tap > 0) {
			GUIUtility.ScaleAroundPivot(new Vector2(tap, tap), new Vector2(area*0.5f, area*0.5f));
			GUI.DrawTexture(new Rect(area*0.35f, area*0.35f, area*0.3f, area*0.3f), tapTex, ScaleMode.StretchToFill);
			
			GUI.matrix = Matrix4x4.identity;
		}
		
		GUI.Label(new Rect(area*0.1f, area*(portrait?0.7f:0.625f), area*0.8f, area*0.3f), "Wheezys only spread every 3 rotations\nOr every time Tiles swap", Fonts.desStyCen);
		
		GUI.EndGroup();
		
		GUI.DrawTexture(new Rect(trim.x+area*0.65f - area*0.2f*finger, trim.y - area*0.35f + area*0.2f*finger, area*0.7f, area*0.7f), fingerTex, ScaleMode.ScaleToFit);
		
		
		base.OnGUI();
	}

	void ParticleSystem() {
		// The spawn area is x from trim.x+0.3*area to 0.8*area and y from trim.y+0.5*area to
		// 0.65*area, e.g. area 600 gives an x offset of 180 to 480.
		Instantiate(particles, new Vector3(trim.x+area*0.3f + Random.Range(0f, area*0.5f), trim.y+area*0.5f + Random.Range(0f, area*0.15f), 0), Quaternion.identity);
	}
	
	void Step() {
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "easetype", iTween.EaseType.easeInExpo, "onupdate", "SetFinger", "oncomplete", "DoneFinger"));
		
		Invoke("Step", 2);
	}
	
	void DoneFinger() {
		// oncompletetarget is needed because the tween runs on the tile; otherwise iTween would
		// send IncrementRotations to the tile object instead of this one.
		iTween.RotateBy(tile.gameObject, iTween.Hash("z", -0.25f, "oncomplete", "IncrementRotations", "oncompletetarget", gameObject));
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.5f, "onupdate", "SetTap", "easetype", iTween.EaseType.easeOutElastic, "oncomplete", "ResetTap"));
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "easetype", iTween.EaseType.easeOutExpo, "onupdate", "SetFinger"));
	}
	
	void IncrementRotations() {
		rotations++;
		// Fires on counts 3, 6, 9 and so on, matching the caption's every 3 rotations.
		if(rotations%3==0) {
			iTween.ShakeRotation(tile.gameObject, iTween.Hash("z", 10f, "time", 0.5f));
			for(int i = 0; i < 6; i++) {
				// Six invokes with random 0 to 0.4 s delays stagger the particle bursts rather
				// than spawning them all at once.
				Invoke("ParticleSystem", Random.Range(0f, 0.4f));
			}
		}
	}
	
	void ResetTap() {
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.25f, "onupdate", "SetTap", "easetype", iTween.EaseType.easeOutExpo));
	}
	void SetTap(float newVal) {
		tap = newVal;
	}
	void SetFinger(float newVal) {
		finger = newVal;
	}
}
