/*
 * Shared GUI textures, such as the arrow Tutorial draws; each is null until assigned.
 */
using UnityEngine;

public static class Image
{
	public static Texture2D pixel, popup, home, arrow, shake;
}
