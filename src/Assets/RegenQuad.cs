/*
 * Starts a quad fully transparent each time it is enabled; non-curve quads also fetch their first
 * child as an iris and give it the same colour.
 */
using UnityEngine;

public class RegenQuad : MonoBehaviour {
	
	public tk2dSprite sprite;
	public tk2dSprite iris;
	public bool curve;
	
	void OnEnable () {
		sprite = GetComponent<tk2dSprite>();
		sprite.color = new Color(1f, 1f, 1f, 0f);
		if (!curve) {
			iris = transform.GetChild(0).GetComponent<tk2dSprite>();
			iris.color = sprite.color;
		}
	}
}
