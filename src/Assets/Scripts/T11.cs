/*
 * Shows a star-collecting tutorial: spinning stars spawn in bursts over a picture, a cropped shake
 * image, a counter box showing 1 and a caption. Start sizes the star prefab to an eighth of the
 * short screen side before base.Start, and loads the shared shake texture if Image.shake is unset.
 * Pulse runs every 4 seconds and schedules 2 to 5 NewStar calls at random delays of 0 to 2
 * seconds. Update spins each live star at 45 degrees per second and turns partyBG at -180.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class T11 : Tutorial {
	public tk2dSprite star;
	List<GameObject> stars;
	public GameObject partyBG;
	
	protected override void Start() {
		float side = (portrait ? Screen.width : Screen.height)/8f;
		star.scale = new Vector3(side, side, side);
		
		base.Start();
		
		stars = new List<GameObject>();
		if(!Image.shake)
			Image.shake = Resources.Load("Menu/SHK") as Texture2D;
		InvokeRepeating("Pulse", 0, 4);
	}
	
	protected override void Update() {	
		base.Update();
		for(int i = 0; i < stars.Count; i++) {
			// Destroyed stars compare false and are skipped; entries are never removed from the
			// list.
			if(stars[i])
				stars[i].transform.Rotate(new Vector3(0,0,45*Time.deltaTime));
		}	
		partyBG.transform.Rotate(0,0,Time.deltaTime*-180);
	}
	
	protected override void OnGUI() {
		GUI.BeginGroup(new Rect(trim.x, trim.y, area, area));
		
		GUI.DrawTexture(new Rect(area*0.25f, area*0.1f, area*0.5f, area*0.5f), textures[0], ScaleMode.StretchToFill);	
		
		// The source rectangle takes the part of the texture from x 0.525 to 1.0 and y 0.225 to
		// 0.45.
		GUI.DrawTextureWithTexCoords(new Rect(area*0.075f, area*0.05f, area*0.4f, area*0.175f), Image.shake, new Rect(0.525f, 0.225f, 0.475f, 0.225f));
		
		GUI.Box(new Rect(area*0.4f, area*0.5f, area*0.2f, area*0.15f), textures[1], center);	
		GUI.Box(new Rect(area*0.4f, area*0.5275f, area*0.085f, area*0.085f), textures[2], center);
		GUI.Label(new Rect(area*0.475f, area*0.5f, area*0.1f, area*0.15f), "1", Fonts.desStyCen);
		
		GUI.Label(new Rect(area*0.1f, area*(portrait?0.7f:0.625f), area*0.8f, area*0.3f), "New game mode!\nTap and collect stars!", Fonts.desStyCen);
																
		GUI.EndGroup();
		
		base.OnGUI();
	}
	
	void NewStar() {
		// The spawn point is random within 10–90% of the width and 10–25% of the height.
		stars.Add(Instantiate(star.gameObject, new Vector3(Screen.width*Random.Range(0.1f, 0.9f), Screen.height*Random.Range(0.1f, 0.25f), 0), Quaternion.identity) as GameObject);
	}
	
	void Pulse() {
		int amt = Random.Range(2, 6);
		for(int i = 0; i < amt; i++) {
			Invoke("NewStar", Random.Range(0, 2.0f));
		}
	}
}
