/*
 * Wobbles the shake image back and forth under a caption to show shaking the device. Shake tweens
 * rotation to ±10 and reschedules itself, and OnGUI applies that angle to both image draws. In
 * landscape an extra 90 degree turn is applied only around the first draw. Image.shake is drawn
 * but never loaded here, so it must already hold a texture.
 */
using UnityEngine;
using Prime31;

public class T11E : Tutorial {
	float rotation;
	
	protected override void Start() {
		base.Start();
		Shake();
	}
	
	protected override void OnGUI() {
		GUI.BeginGroup(new Rect(trim.x, trim.y, area, area));
		
		GUIUtility.RotateAroundPivot(rotation, new Vector2(area*0.5f, area*0.4f));
		
		// The landscape turn is undone at 215, so only the grouped draw gets it while the wobble
		// stays in the matrix.
		if(!portrait)
			GUIUtility.RotateAroundPivot(90, new Vector2(area*0.5f, area*0.4f));
		
		GUI.BeginGroup(new Rect(area*0.2f, 0, area*0.5f, area));
		
		GUI.DrawTexture(new Rect(area*0.1f, 0, area*0.8f, area*0.8f), Image.shake, ScaleMode.StretchToFill);
		GUI.EndGroup();	
		
		if(!portrait)
			GUIUtility.RotateAroundPivot(-90, new Vector2(area*0.5f, area*0.4f));
			
		
		// The second draw adds its own 90 degree turn about a slightly offset pivot; both turns
		// are cleared when the matrix is reset.
		GUIUtility.RotateAroundPivot(90, new Vector2(area*0.5125f, area*0.425f));
		
		if(!portrait)
			GUI.DrawTextureWithTexCoords(new Rect(area*0.4f, area*0.125f, area*0.3f, area*0.6f), Image.shake, new Rect(0.51f, 0.45f, 0.25f, 0.55f));
		else
			GUI.DrawTextureWithTexCoords(new Rect(area*0.425f, area*0.2f, area*0.2f, area*0.45f), Image.shake, new Rect(0.51f, 0.45f, 0.25f, 0.55f));
	
		GUI.matrix = Matrix4x4.identity;
		
		GUI.Label(new Rect(area*0.1f, area*(portrait?0.7f:0.625f), area*0.8f, area*0.3f), "More Stars means a longer party\nShake your device then make smiles to win!", Fonts.desStyCen);
		
		GUI.EndGroup();
	
		base.OnGUI();
	}
	
	void Shake() {
		// The target flips sign each call: from 0 it goes to 10, then -10. The swing takes 0.5 s
		// of each 1.4 s cycle, so it rests for about 0.9 s.
		iTween.ValueTo(gameObject, iTween.Hash("from", rotation, "to", rotation > 0 ? -10f : 10f, "onupdate", "SetRotation", "time", 0.5f, "easetype", iTween.EaseType.easeOutBounce));
		Invoke("Shake", 1.4f);
	}
	
	void SetRotation(float newVal) {
		rotation = newVal;
	}
}
