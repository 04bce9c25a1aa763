/*
 * Loops a tutorial that shows a bomb tile and a plague tile side by side. Spawn builds both tiles
 * and their four eye quads, and one second later Infect replaces the bomb with an explosion and
 * launches the plague tile with a physics force. Two seconds after that, FadeBackIn destroys the
 * launched tile, calls Spawn again and tweens alpha from 0 to 1 so that OnGUI fades a light
 * overlay away from the rebuilt scene.
 */
using UnityEngine;

public class T45 : Tutorial {

	public GameObject explosion;		//Calling Explosion GameObject
	public tk2dSprite sprite;			//Require Main Sprite
	public tk2dSprite eye;				//Calling Eye Sprite

	private tk2dSprite[] tiles;			//Two tiles Sprite Array
	private float alpha = 1f;			//Alpha Used for Fading in Animation
	
	//Tile Types
	private TYPE.ENUM[] types = new TYPE.ENUM[] {TYPE.ENUM.BOMB, TYPE.ENUM.PLAGUE};

	protected override void Start(){
		base.Start();
		Spawn();
	}

	//Spawn Tiles
	private void Spawn(){
		//Calculate Sizes
		Tile.size = (portrait ? Screen.height : Screen.width) * .135f;
		// This equals 1/30 for any nonzero Tile.size, because the size cancels out.
		Pupil.range = (Tile.size / 30) / Tile.size;
		eye.transform.localScale = sprite.scale = new Vector3(Tile.size, Tile.size, 1f);
	
		//Instantiate Tiles
		tiles = new tk2dSprite[2];
		for (int i = 0; i < 2; i ++){
			tiles[i] = (Instantiate(sprite.gameObject, new Vector3(trim.x + area * .375f + area * .25f * i, trim.y + area * .5f, -6), Quaternion.identity) as GameObject).GetComponent<tk2dSprite>();
			tiles[i].spriteId = (types[i] == TYPE.ENUM.PLAGUE ? 16 : 20) + (int)types[i];

			//Quad Array
			tk2dSprite[,] quads = new tk2dSprite[2,2];
			for (int j = 0; j < 2; j ++)
				for (int k = 0; k < 2; k ++){
					// Each eye quad sits a quarter tile from the tile centre: an index of 0 gives
					// -Tile.size/4 and 1 gives +Tile.size/4, so with a size of 100 the four quads
					// sit at ±25.
					quads[j, k] = (Instantiate(eye.gameObject, new Vector3(tiles[i].transform.position.x + .5f * (j * Tile.size - Tile.size / 2), tiles[i].transform.position.y + .5f * (k * Tile.size - Tile.size / 2), -6.1f), Quaternion.identity) as GameObject).GetComponent<tk2dSprite>();
					// Parenting makes the quads move with the tile, including when it is launched,
					// and go away when the tile is destroyed.
					quads[j, k].transform.parent = tiles[i].transform;
				}

			//Setting EyeQuads, Horizontal Vertical and Pupils
			quads[1, 0].spriteId = Quad.RandomCurve(2, (int)types[i]);
			quads[1, 0].transform.rotation = Quaternion.Euler(0f, 0f, 0f);
			quads[1, 0].transform.GetChild(0).gameObject.active = false;
			quads[0, 0].spriteId = Quad.RandomCurve(1, (int)types[i]);
			quads[0, 0].transform.rotation = Quaternion.Euler(0f, 0f, 90f);
			quads[0, 0].transform.GetChild(0).gameObject.active = false;
			for (int j = 0; j < 2; j ++){
				quads[j, 1].transform.GetChild(0).GetComponent<tk2dSprite>().spriteId = types[i] == TYPE.ENUM.BOMB ? 47 : 40;
				// Bomb tiles hide their second row of quads entirely; plague tiles instead set
				// them to sprite 32 and mirror the right-hand child.
				if (types[i] == TYPE.ENUM.BOMB) quads[j, 1].gameObject.active = false;
				else {
					quads[j, 1].spriteId = 32;

					if (types[i] == TYPE.ENUM.PLAGUE && j > 0) 
						quads[j, 1].transform.GetChild(0).GetComponent<tk2dSprite>().FlipX();
				}
			}
		}

		//Call Infect
		Invoke("Infect", 1);
	}

	protected override void OnGUI(){
		GUI.BeginGroup(new Rect(trim.x, trim.y, area, area));

		//Fade animation
		if (alpha < 1f) {
			// The overlay's opacity is (1 - alpha) * 255: alpha 0 gives 255, which fully covers
			// the area, and alpha .5 gives 127.
			GUI.color = new Color32(243, 243, 243, (byte)((1f-alpha) * 255));
			GUI.DrawTexture(new Rect(0, 0, area, area), Image.pixel);
			GUI.color = Color.white;
		}

		//Nastiest Tutorial explanation
		GUI.Label(new Rect(area * .1f, area * (portrait ? .7f : .625f), area * .8f, area * .3f), "An explosion can fix the Nastiest problems", Fonts.desStyCen);

		GUI.EndGroup();
		
		base.OnGUI();
	}
	
	//Reset all Positions
	protected override void ChangeOrientation(){
		base.ChangeOrientation();
		// Tiles can already be destroyed between Infect and FadeBackIn, so each one is checked
		// before it is moved.
		for (int i = 0; i < 2; i ++)
			if (tiles[i]) tiles[i].transform.position = new Vector3(trim.x + area * .375f + area * .25f * i, trim.y + area * .5f, -6);
	}
	
	//Destroy & Spawn Back Animation
	private void Infect(){
		Instantiate(explosion, tiles[0].transform.position, Quaternion.identity);
		Destroy(tiles[0].gameObject);
		// Making the collider a trigger and adding a Rigidbody lets the tile fly off under the
		// force and torque with no collision response; the force scales with AutoResize.ratio.
		tiles[1].collider.isTrigger = true;
		tiles[1].gameObject.AddComponent<Rigidbody>();
		tiles[1].rigidbody.AddForce(new Vector3(AutoResize.ratio * 2000f, AutoResize.ratio * Random.Range(30000f, 35000f), 0f));
		tiles[1].rigidbody.AddTorque(0f, 0f, -100f);
		Invoke("FadeBackIn", 2f);
	}
	
	private void FadeBackIn(){
		// The launched tile is destroyed before Spawn, so only one pair exists at a time, because
		// Spawn overwrites the tiles array.
		Destroy(tiles[1].gameObject);
		Spawn();
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "onupdate", "SetAlpha"));
	}
	
	private void DestroyTiles(){
		Destroy(tiles[0].gameObject);
		Destroy(tiles[1].gameObject);
		types[1] = TYPE.ENUM.DEATH;
	}
	
	//iTween OnUpdate Function
	private void SetAlpha(float newVal){
		alpha = newVal;
	}
}
