using UnityEngine;

/// <summary>
/// Sizes an object as a percentage of the shorter screen side and places it at percentages of the
/// screen width and height.
/// </summary>
public class StayPositioned : MonoBehaviour {
	
	public float percentSize;
	public float percentX;
	public float percentY;
	
	bool portrait;
	
	void Start () {
		portrait = Screen.height > Screen.width;
		float min = portrait ? Screen.width : Screen.height;
		// Example: an 800x480 landscape screen with percentSize 10 gives scale 48.
		transform.localScale = new Vector3(min / 100f * percentSize, min / 100f * percentSize, 1f);
		transform.position = new Vector3(Screen.width * percentX / 100f, Screen.height * percentY / 100f, 1f);
	}
	
	void Update () {
		// An orientation change moves the object but keeps the scale set in Start.
		if ((Screen.height > Screen.width) != portrait) {
			portrait = !portrait;
			transform.position = new Vector3(Screen.width * percentX / 100f, Screen.height * percentY / 100f, 1f);
		}
	}
}
