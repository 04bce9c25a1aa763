using UnityEngine;

public class T30 : TMonster {

	public GameObject dizzyEye;		//All Eye Prefab
	public Texture2D[] background;	//Background Background for dizzy eyes.
	
	private tk2dSprite[] dizzyEyes;	//Sprite Array containing all eyes
	
	protected override void Start(){
		base.Start();

		//Instantiate Eyes
		dizzyEyes = new tk2dSprite[40];
		for (int i = 0; i < dizzyEyes.Length; i ++){
			dizzyEyes[i] = (Instantiate(dizzyEye, new Vector3(Random.Range(0f, Screen.width), Random.Range(0f, Screen.height), 0f), Quaternion.Euler(0, 0, Random.Range(0f, 360f))) as GameObject).GetComponent<tk2dSprite>();
			float size = Random.Range(longSide * .15f, longSide * .5f);
			dizzyEyes[i].scale = new Vector3(size, size, 1f);
			dizzyEyes[i].color = new Color(Random.Range(.2f, .8f), Random.Range(.2f, .6f), Random.Range(.4f, 1f), 1f);
		}
	}

	//Set Agiain all Positions to re correct
	protected override void ChangeOrientation(){
		base.ChangeOrientation();
		for (int i = 0; i < dizzyEyes.Length; i ++){
			dizzyEyes[i].transform.position = new Vector3(Random.Range(0f, Screen.width), Random.Range(0f, Screen.height), 0f);
		}
	}
	
	protected override void OnGUI(){
		//Draw Background back for Eye visibility
		for (int i = 0; i < 3; i ++)
			GUI.DrawTexture(new Rect(trim.x - area * .06f + area * .37f * i, trim.y + area * (portrait ? .75f : .675f), area * .37f, area * .25f), background[i]);

		base.OnGUI();	//Draw Text and Back button
	}

}
