/*
 * Loops a finger pressing the TMonster tile, so the tile turns a quarter clockwise with a tap ring
 * each time, while partyBG spins at a half turn per second. Step starts the finger push-in and
 * reschedules itself every 2 seconds. When the push ends, DoneFinger starts the tile rotation, the
 * tap pop and the finger retreat. SetTap and SetFinger receive tween values that OnGUI draws from.
 */
using UnityEngine;
using Prime31;

public class T13E : TMonster {
	public Texture2D pointer, click, fingerTex, tapTex;
	float finger, tap;
	
	public GameObject partyBG;
	
	protected override void Start() {
		base.Start();
		
		// Set after base.Start so this value is the one kept.
		showDetails = false;
		Step();
	}
	
	protected override void Update() {
		base.Update();	
		partyBG.transform.Rotate(0,0,Time.deltaTime*-180);
	}
	
	protected override void OnGUI() {
		GUI.BeginGroup(new Rect(trim.x, trim.y, area, area));
		
		if(tap > 0) {
			GUIUtility.ScaleAroundPivot(new Vector2(tap, tap), new Vector2(area*0.5f, area*0.5f));
			GUI.DrawTexture(new Rect(area*0.35f, area*0.35f, area*0.3f, area*0.3f), tapTex, ScaleMode.StretchToFill);
			
			GUI.matrix = Matrix4x4.identity;
		}
	
		GUI.Label(new Rect(area*0.1f, area*(portrait?0.7f:0.625f), area*0.8f, area*0.3f), "In a party Jammy rotates\nIn fact every monster works just like Fuzzy!", Fonts.desStyCen);
		
		GUI.EndGroup();
		
		GUI.DrawTexture(new Rect(trim.x+area*0.65f - area*0.2f*finger, trim.y - area*0.35f + area*0.2f*finger, area*0.7f, area*0.7f), fingerTex, ScaleMode.ScaleToFit);
		
		
		base.OnGUI();
	}
	
	void Step() {
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "easetype", iTween.EaseType.easeInExpo, "onupdate", "SetFinger", "oncomplete", "DoneFinger"));
		
		// Invoke chains Step to itself, so the cycle repeats for as long as the object lives.
		Invoke("Step", 2);
	}
	
	void DoneFinger() {
		// iTween RotateBy amounts are fractions of a full turn, so -0.25 is 90 degrees clockwise.
		iTween.RotateBy(tile.gameObject, iTween.Hash("z", -0.25f));
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.5f, "onupdate", "SetTap", "easetype", iTween.EaseType.easeOutElastic, "oncomplete", "ResetTap"));
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "easetype", iTween.EaseType.easeOutExpo, "onupdate", "SetFinger"));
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
