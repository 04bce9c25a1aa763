/*
 * Pops a star up at a random screen spot, then lets it shrink away unless tapped. Start grows it
 * with an elastic tween whose completion calls ScaleBack; an untapped star then shrinks and, one
 * second later, is counted in Main.missedStars and destroyed. Push marks it tapped, and FlyIn
 * cancels the pending miss and sends it to a slot along the bottom edge before it is destroyed.
 */
using System;
using UnityEngine;

public class Star : MonoBehaviour {
	
	private float life;
	private float percent;
	public bool tapped;
	
	void Start () {
		transform.localScale = new Vector3(0f, 0f, 0f);
		// A zero x is read as no position set, so a random spot inside the middle 80% of the
		// screen is used.
		if (transform.position.x == 0f) {
			transform.position = new Vector3(Screen.width * UnityEngine.Random.Range(0.1f, 0.9f), Screen.height * UnityEngine.Random.Range(0.1f, 0.9f), -5f);
		}
		transform.rotation = Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(0f, 90f));
		GetComponent<tk2dSprite>().color = Tile.WILD[UnityEngine.Random.Range(0, Tile.WILD.Length)];
		float scale = UnityEngine.Random.Range(1f, 2f);
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(scale, scale, scale), "easetype", iTween.EaseType.easeOutElastic, "oncomplete", "ScaleBack"));
		BoxCollider col = GetComponent<BoxCollider>();
		// Enlarges the tap area by half along x and y.
		col.size = new Vector3(col.size.x * 1.5f, col.size.y * 1.5f, 1f);
	}
	
	void Update () {
		life += Time.deltaTime;
	}
	
	void ScaleBack () {
		if (tapped) {
			return;
		}
		iTween.ScaleTo(gameObject, Vector3.zero, 0.9f);
		Invoke("MissedStar", 1f);
	}
	
	public void FlyIn () {
		iTween.Stop(gameObject);
		CancelInvoke("MissedStar");
		float portrait = Screen.height > Screen.width ? 0.55f : 0.7f;
		// Portraits have more room, makes it more proportional but still not perfect
		float scale = Screen.width * portrait;
		// Example: a 1000px-wide landscape screen with percent 0.5 gives x = 50 + 700 * 0.5 = 400.
		iTween.MoveTo(gameObject, new Vector3(Screen.width * 0.05f + scale * percent, Screen.height * 0.05f, -5f), 1f);
		iTween.ScaleTo(gameObject, Vector3.zero, 0.9f);
		Invoke("DestroyStar", 1f);
	}
	
	public void Push (float percent) {
		tapped = true;
		this.percent = percent;
		GetComponent<tk2dSprite>().color -= new Color(0.4f, 0.4f, 0.4f, 0f);
		// Delays the fly-in until the star is at least 0.5s old.
		if (life < 0.5f) {
			Invoke("FlyIn", 0.5f - life);
		} else {
			FlyIn();
		}
	}
	
	void DestroyStar () {
		iTween.Stop(gameObject);
		Destroy(gameObject);
	}
	
	void MissedStar () {
		Main.missedStars++;
		iTween.Stop(gameObject);
		Destroy(gameObject);
	}
}
