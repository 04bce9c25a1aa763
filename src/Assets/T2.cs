using UnityEngine;

/// <summary>
/// Demo of a tile being destroyed step by step, then popping back, on a 7-second loop.
/// </summary>
public class T2 : TMonster {
	
	public GameObject particles;	//All the particles used in the destroy tile
	
	private int step;				//Animation Step
	
	protected override void Start(){
		base.Start();
		Invoke("Step", 1);
	}
	
	protected override void Update(){
		base.Update();

		// The tile is destroyed at step 5, and Unity's object test then reads false.
		if (!tile) return;

		if (Random.Range(0, 6) == 0) {
			//Check All Eyes
			for (int j = 0; j < 2; j ++) {
				// Chance to switch to 35 grows with step: 1 in 40 at step 0, 1 in 8 at step 4.
				if (quads[j, 0].spriteId == 35){
					if (Random.Range(0, 10) == 0) 
						quads[j, 0].spriteId = 69 + Random.Range(0, Quad.ROBO_NUM_CURVES);
				} else if (Random.Range(0, (5 - step) * 8) == 0) quads[j, 0].spriteId = 35;
				else quads[j, 0].spriteId = 69 + Random.Range(0, Quad.ROBO_NUM_CURVES);
			}
		}
	}

	//Destroy Tile
	private void Step(){
		// Cycles 0..6. Steps 0-4 set sprite 25-29 and shake by 10*step degrees, 5 destroys, 6
		// restores.
		step = (step + 1) % 7;

		if (step < 5) {
			tile.spriteId = 25 + step; 			//Set Tile Health
			for (int j = 0; j < 2; j++) {
				//Close Eyes in Last Step
				if (step == 4) quads[j, 1].gameObject.active = false;

				//Set Curve Pattern / Normal
				quads[j, 1].transform.GetChild(0).GetComponent<tk2dSprite>().spriteId = step > 1 ? 43 + step :44;
			}

			iTween.ShakeRotation(tile.gameObject, iTween.Hash("z", 10f * step, "time", .25f));

		} else if (step == 5) {
			//Particles
			Destroy(tile.gameObject);
			Instantiate(particles, new Vector3(Screen.width / 2f, Screen.height / 2f, 0f), Quaternion.identity);
		} else {
			//Normalize
			base.Start();

			//Pop
			tile.gameObject.transform.localScale = Vector3.zero;
			iTween.ScaleTo(tile.gameObject, iTween.Hash("scale", Vector3.one, "easetype", iTween.EaseType.easeOutElastic));
		}

		// One step per second.
		Invoke("Step", 1);
	}

}
