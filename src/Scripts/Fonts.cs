/*
 * Shared GUI styles, sized from the screen's short side once, when the class is first used. A
 * later resize keeps the old sizes; turning the screen leaves the short side unchanged anyway.
 */
using UnityEngine;

public static class Fonts
{
	public static GUIStyle titSty = Style(TextAnchor.MiddleCenter, 0.06f, new Color32(70, 70, 70, 255));
	public static GUIStyle desStyCen = Style(TextAnchor.MiddleCenter, 0.035f, new Color32(70, 70, 70, 255));
	public static GUIStyle desStyLef = Style(TextAnchor.MiddleLeft, 0.035f, new Color32(70, 70, 70, 255));
	public static GUIStyle desStyWhi = Style(TextAnchor.MiddleCenter, 0.035f, Color.white);

	static GUIStyle Style(TextAnchor alignment, float size, Color color)
	{
		GUIStyle style = new GUIStyle();
		style.alignment = alignment;
		style.wordWrap = true;
		// Font size is a fraction of the short side: at 480, titles get 29 pixels and descriptions
		// 17.
		style.fontSize = Mathf.RoundToInt(Mathf.Min(Screen.width, Screen.height) * size);
		style.normal.textColor = color;
		return style;
	}
}
