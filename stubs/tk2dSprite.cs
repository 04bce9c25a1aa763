// Stand-in for 2D Toolkit's sprite (tk2dSprite): it keeps the sprite id, scale and colour
// that the game sets; nothing is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public int spriteId;
	public Vector3 scale = Vector3.one;
	public Color color = Color.white;
	public void FlipX() => scale = new Vector3(-scale.x, scale.y, scale.z);
}
