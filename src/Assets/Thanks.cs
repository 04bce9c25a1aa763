/*
 * Reuses the monster screen layout with a fixed pose and a single GUI image.
 */
using UnityEngine;

public class Thanks : TMonster {
	
	protected override void Start () {
		base.Start();
		// Clears both flags after the base setup has run.
		Tutorial.fromHome = showDetails = false;
		
		Vector3 pos = quads[1, 0].transform.localPosition;
		quads[1, 0].spriteId = Quad.RandomCurve(1, 0);
		quads[1, 0].transform.rotation = Quaternion.Euler(0f, 0f, 270f);
		// Scales y by 0.7, moving the quad toward its parent's origin: y 0.5 becomes 0.35.
		quads[1, 0].transform.localPosition = new Vector3(pos.x, pos.y - pos.y * 0.3f, pos.z);
		
		pos = quads[0, 0].transform.localPosition;
		quads[0, 0].spriteId = Quad.RandomCurve(2, 0);
		quads[0, 0].transform.rotation = Quaternion.Euler(0f, 0f, 180f);
		quads[0, 0].transform.localPosition = new Vector3(pos.x, pos.y - pos.y * 0.3f, pos.z);
		
		tile.transform.Rotate(0f, 0f, -5f);
	}
	
	protected override void OnGUI () {
		GUI.BeginGroup(new Rect(trim.x, trim.y, area, area));
		
		// Shows the top third of the first texture across 90% of the area's width.
		GUI.DrawTextureWithTexCoords(new Rect(area * 0.05f, area * 0.1f, area * 0.9f, area * 0.28f), textures[0], new Rect(0f, 0f, 1f, 0.33333334f));
		
		GUI.EndGroup();
		
		// Called last, so the base GUI draws over this image.
		base.OnGUI();
	}
}
