/*
 * Draws the four-tile picture with a caption and animates a circle texture closing in on it. Start
 * tweens circPercent from 0 to 1, and OnGUI scales the circle by the inverse of that value around
 * the picture's centre.
 */
using UnityEngine;

public class T4E : Tutorial
{
    public Texture2D til4;
    public Texture2D circle;
    public float circPercent;

    protected override void Start()
    {
        base.Start();
        iTween.ValueTo(gameObject, iTween.Hash("from", 0F, "to", 1F, "onupdate", "SetCircPercent", "easetype", iTween.EaseType.easeInOutExpo));
    }

    protected override void OnGUI()
    {
        GUI.BeginGroup(new Rect(trim.x, trim.y, area, area));

        GUI.DrawTexture(new Rect(area * 0.2F, area * 0.1F, area * 0.6F, area * 0.6F), til4);
        GUI.Label(new Rect(area * 0.1F, area * (portrait ? 0.7F : 0.625F), area * 0.8F, area * 0.3F), "Smiles even exist with 4 Tiles!\nMatch even more Tiles this way!", Fonts.desStyCen);

        // Skipped at 0 to avoid dividing by zero. At 0.5 the circle is drawn at twice its size,
        // and at 1 at its normal size.
        if (circPercent > 0)
        {
            GUIUtility.ScaleAroundPivot(new Vector2(1 / circPercent, 1 / circPercent), new Vector2(area * 0.5F, area * 0.4F));
            GUI.DrawTexture(new Rect(area * 0.3F, area * 0.2F, area * 0.375F, area * 0.375F), circle);
            // Resets the scaling so later GUI drawing, including base.OnGUI, is unscaled.
            GUI.matrix = Matrix4x4.identity;
        }

        GUI.EndGroup();

        base.OnGUI();
    }

    void SetCircPercent(float newVal)
    {
        circPercent = newVal;
    }
}
