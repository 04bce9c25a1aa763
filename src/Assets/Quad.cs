/*
 * Holds one quarter of a tile: an eye sprite with a child iris sprite, created lazily under the
 * parent tile. A quad shows either a curve piece, picked at random from a block of sprite ids by
 * orientation and tile type, or an eye with an optional iris. Curve settings can be stored first
 * with SetCurveTemp and applied later with SetCurve. Converting a quad to bool compares its id
 * with 2, and a new quad starts at id 2, so it converts to false.
 */
using System;
using UnityEngine;

public class Quad {
	
	static readonly int[] CURVE_IDS = new int[] { 48, 60, 54 };
	
	public int id;
	public int orientation;
	public int z;
	
	public Tile parent;
	public tk2dSprite sprite;
	public tk2dSprite iris;
	
	public Quad (Tile t) {
		parent = t;
		id = 2;
	}
	
	/// <summary>
	/// Creates the sprite only on the first call. With i and j of 0 or 1 the offset is minus or
	/// plus Tile.quarter, placing the copy in one quarter of the tile, slightly in front of it.
	/// </summary>
	public void Set (ref int i, ref int j) {
		if (!(bool)sprite) {
			GameObject quad = UnityEngine.Object.Instantiate(Main.entity.eye.gameObject, parent.getTransform().position + new Vector3(i * Tile.half - Tile.quarter, j * Tile.half - Tile.quarter, -0.001f), Quaternion.identity) as GameObject;
			quad.name = i + "_" + j;
			quad.transform.parent = parent.getTransform();
			sprite = quad.GetComponent<tk2dSprite>();
			iris = quad.transform.GetChild(0).GetComponent<tk2dSprite>();
		}
	}
	
	public Transform getTra () {
		return sprite.transform;
	}
	
	public bool Active () {
		// False while the sprite has not been created, so it can be called before Set.
		return sprite && sprite.gameObject.active;
	}
	
	public void ActivateRecursively (bool active) {
		sprite.gameObject.active = iris.gameObject.active = active;
	}
	
	public void SetCurve () {
		// Needs orientation 0 to 2 when the tile type is neither joker nor robotik, because only
		// that path indexes CURVE_IDS.
		sprite.spriteId = RandomCurve(orientation, parent.type);
		getTra().rotation = Quaternion.Euler(0f, 0f, z);
		// Undoes any flip left by SetEye, since curves are always shown unflipped.
		if (sprite.scale.x < 0f) {
			sprite.FlipX();
		}
		if (iris.gameObject.active) {
			iris.gameObject.active = false;
		}
	}
	
	public void SetCurve (int orientation) {
		this.orientation = orientation;
		SetCurve();
	}
	
	public void SetCurveTemp (int orientation, int z) {
		this.orientation = orientation;
		this.z = z;
	}
	
	public void SetEye (int eye_id, int iris_id, int flip) {
		sprite.spriteId = eye_id;
		// Flips only when flip names this id and the sprite is not already flipped, so repeated
		// calls never flip it back.
		if (flip == eye_id && sprite.scale.x > 0f) {
			sprite.FlipX();
		}
		if (iris_id >= 0) {
			if (!iris.gameObject.active) {
				iris.gameObject.active = true;
			}
			// A small negative z keeps the iris just in front of the eye.
			iris.transform.localPosition = new Vector3(0f, 0f, -0.0001f);
			iris.spriteId = iris_id;
			if (flip == iris_id && iris.scale.x > 0f) {
				iris.FlipX();
			}
		} else {
			iris.gameObject.active = false;
		}
		getTra().rotation = Quaternion.identity;
		iris.transform.rotation = Quaternion.identity;
	}
	
	/// <summary>
	/// Fisher-Yates shuffle of 0 to 3: the first pass picks k in 0 to 3 and swaps it into the last
	/// slot, then the range shrinks by one.
	/// </summary>
	public static int[] RandomOrder () {
		int[] a = new int[] {0, 1, 2, 3};
		int n = 4;
		while (n > 1) {
			int k = UnityEngine.Random.Range(0, n--);
			int temp = a[k];
			a[k] = a[n];
			a[n] = temp;
		}
		return a;
	}
	
	public const int NUM_CURVES = 6;
	public const int ROBO_NUM_CURVES = 5;
	
	public static int RandomCurve (int orientation, int type) {
		if (type == (int)Tile.Type.JOKER) {
			return 66 + orientation;
		} else if (type == (int)Tile.Type.ROBOTIK) {
			return 69 + UnityEngine.Random.Range(0, ROBO_NUM_CURVES);
		}
		// Example: orientation 1 picks from ids 60 to 65.
		return CURVE_IDS[orientation] + UnityEngine.Random.Range(0, Quad.NUM_CURVES);
	}
	
	public static implicit operator bool (Quad q) {
		return (int)q < 2;
	}
	
	public static implicit operator int (Quad q) {
		return q.id;
	}
}
