/*
 * Animates a pupil sprite each frame, choosing its motion by the sprite id it currently shows.
 * Update looks up a handler for that id: Look glides toward a target, Sway rocks back and forth,
 * Spin turns steadily, and Null does nothing. A coroutine started in OnEnable picks a new target
 * and speed for the Look ids, then waits. The handlers and the coroutine share speed and
 * concentration, where a zero speed marks a handler's first call.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Pupil : MonoBehaviour {

	/// <summary>
	/// Half-width of the square around the local origin that look targets are clamped into.
	/// </summary>
	public static float range = 0;
	
	private delegate void Func();
	
	private tk2dSprite sprite;
	private Vector3 target;
	private float speed;
	
	/// <summary>
	/// Countdown in seconds used by Sway, and also the coroutine's wait between target picks.
	/// </summary>
	private float concentration;
	
	private Dictionary<int, Func> functions;
	
	void Start () {
		// Keys cover sprite ids 37 to 47 only; Update has no fallback, so the sprite must show one
		// of these ids.
		functions = new Dictionary<int, Func>() {
			{ 37, Look },
			{ 38, Sway },
			{ 39, Null },
			{ 40, Look },
			{ 41, Look },
			{ 42, Spin },
			{ 43, Look },
			{ 44, Sway },
			{ 45, Sway },
			{ 46, Sway },
			{ 47, Sway }
		};
	}
	
	void OnEnable () {
		sprite = GetComponent<tk2dSprite>();
		// Started by name, and the coroutine first waits 0.1s, so the sprite is fetched before the
		// loop first reads it.
		StartCoroutine("SetLookTarget");
	}
	
	void Update () {
		functions[sprite.spriteId]();
	}
	
	private void Null () {}
	
	private void Sway () { // Swivel
		// First call rocks for 0.6s and later ones for 1.2s, so each swing after the first crosses
		// the start angle and reaches the same distance on the other side.
		concentration -= Time.deltaTime;
		if (speed == 0f) {
			transform.rotation = Quaternion.identity;
			// Random magnitude 0.1 to 0.15 degrees per frame with a random sign.
			speed = UnityEngine.Random.Range(0.1f, 0.15f) * (UnityEngine.Random.Range(0, 2) == 0 ? -1f : 1f);
			concentration = 0.6f;
		} else if (concentration < 0f) {
			speed *= -1f;
			concentration = 1.2f;
		}
		transform.Rotate(new Vector3(0f, 0f, speed));
	}
	
	private void Spin () { // Pupil spaz, as if rides a whirlpool
		if (speed == 0f) {
			// Chosen once while speed is zero, then kept: 2 to 8 degrees per frame in a random
			// direction.
			speed = UnityEngine.Random.Range(2f, 8f) * (UnityEngine.Random.Range(0, 2) == 0 ? -1f : 1f);
		}
		transform.Rotate(new Vector3(0f, 0f, speed));
	}
	
	private void Look () {
		transform.localPosition = Vector3.MoveTowards(transform.localPosition, target, speed);
	}
	
	IEnumerator SetLookTarget () {
		while (true) {
			yield return new WaitForSeconds(0.1f);
			// Same ids that map to Look in the table.
			if (sprite.spriteId.In(37, 40, 41, 43)) {
				if (Input.touches.Length > 0) {
					Vector2 point = Input.touches[0].position;
					// Offset from the pupil's world position to the first touch's screen position.
					target = point - new Vector2(transform.position.x, transform.position.y);
				} else {
					target = new Vector2(UnityEngine.Random.Range(-range, range), UnityEngine.Random.Range(-range, range));
				}
				concentration = UnityEngine.Random.Range(0.4f, 1.15f);
				// Example: range 1 and concentration 0.5 give 10 / Tile.size, applied per frame by
				// MoveTowards.
				speed = range / concentration / Tile.size * 5f;
				// The offset is added to the current local position and clamped into the square of
				// side 2 * range.
				target = new Vector3(Mathf.Clamp(transform.localPosition.x + target.x, -range, range),
				                     Mathf.Clamp(transform.localPosition.y + target.y, -range, range),
				                     transform.localPosition.z);
			}
			yield return new WaitForSeconds(concentration);
		}
	}
	
	
}
