/*
 * Plays a repeating monster animation: Particles runs .25s after Start and then every 1.4s,
 * spawning three skulls and two poofs and rocking the tile.
 */
using UnityEngine;

public class T44 : TMonster {

	public GameObject poof;				//Mini Explosion Particles
	public GameObject skulls;			//Skull Particles
	
	private float rotation;				//Tile Rotation
	
	protected override void Start(){
		base.Start();
		Invoke("Particles", .25f);
	}
	
	/// <summary>
	/// The tween target flips sign on each run; rotation starts at 0, so the tile swings to 10,
	/// then -10, then 10 degrees.
	/// </summary>
	private void Particles(){
		//Skulls Falling
		for (int i = 0; i < 3; i ++)
			Instantiate(skulls, new Vector3(trim.x + area * .25f + Random.Range(0f, area * .5f), trim.y + area * .4f + Random.Range(0f, area * .15f), 0f), Quaternion.identity);

		//Rotation
		iTween.ValueTo(gameObject, iTween.Hash("from", rotation, "to", rotation > 0 ? -10f : 10f, "onupdate", "SetRotation", "time", .5f, "easetype", iTween.EaseType.easeOutBounce));
		
		//Particals
		for (int i = 0; i < 2; i ++)
			Instantiate(poof, new Vector3(trim.x + area * .5f, trim.y + area * .5f, 0f), Quaternion.identity);

		Invoke("Particles", 1.4f);
	}
	
	private void SetRotation(float newVal){
		rotation = newVal;
		tile.transform.rotation = Quaternion.Euler(0, 0, rotation);
	}
}
