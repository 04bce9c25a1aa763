/*
 * Spawns spinning star copies in bursts on a TMonster screen: the prefab is scaled to an eighth of
 * the short side before base.Start, Pulse schedules 2 to 5 NewStar calls every 4 seconds after a
 * 0.1 s delay, and Update turns each live star at 45 degrees per second.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class T13 : TMonster {
	public tk2dSprite star;
	List<GameObject> stars;
	
	protected override void Start() {
		float side = (portrait ? Screen.width : Screen.height)/8f;
		star.scale = new Vector3(side, side, side);
			
		base.Start();
		
		
		stars = new List<GameObject>();
		InvokeRepeating("Pulse", 0.1f, 4);
	}
	
	protected override void Update() {
		base.Update();
		for(int i = 0; i < stars.Count; i++) {
			if(stars[i])
				stars[i].transform.Rotate(new Vector3(0,0,45*Time.deltaTime));
		}	
	}

	void NewStar() {
		// Without a position argument, the copy takes the prefab's own transform position.
		stars.Add(Instantiate(star.gameObject) as GameObject);
	}
	
	void Pulse() {
		int amt = Random.Range(2, 6);
		for(int i = 0; i < amt; i++) {
			Invoke("NewStar", Random.Range(0, 2.0f));
		}
	}
}
