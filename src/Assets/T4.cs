/*
 * Shows a three-tile tutorial image with a caption while a circle shrinks onto it, as an iTween
 * tween raises circPercent from 0 to 1 through SetCircPercent.
 */
using UnityEngine;

public class T4 : Tutorial {
	
	public Texture2D til3;						//Three Tile Image
	public Texture2D circle;					//Circle Image

	public float circPercent;					//Circle Scale by Percent
	
	protected override void Start(){
		base.Start();
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "onupdate", "SetCircPercent", "easetype", iTween.EaseType.easeInOutExpo));
	}
	
	protected override void OnGUI(){
		GUI.BeginGroup(new Rect(trim.x, trim.y, area, area));
		GUI.DrawTexture(new Rect(area * .2f, area * .1f, area * .6f, area * .6f), til3, ScaleMode.StretchToFill);
		
		//Level Text info
		GUI.Label(new Rect(area * .1f, area * (portrait ? .7f : .625f), area * .8f, area * .3f), "Now its time to make a 3 Tile Smile!\nMatch corner curves to corner eyes!", Fonts.desStyCen);
		
		//Animate Circle
		if (circPercent > 0f) {
			// The scale is the inverse of circPercent, so at .25 the circle is drawn four times
			// larger and at 1 it is normal size; the check above avoids dividing by zero while
			// circPercent is still 0.
			GUIUtility.ScaleAroundPivot(new Vector2(1 / circPercent, 1 / circPercent), new Vector2(area * .5f, area * .375f));
			GUI.DrawTexture(new Rect(area * .34f, area * .25f, area * .35f, area * .35f), circle);
			GUI.matrix = Matrix4x4.identity;
		}

		GUI.EndGroup();

		base.OnGUI();
	}

	//iTween OnUpdate Function
	private void SetCircPercent(float newVal){
		circPercent = newVal;
	}
}
