/*
 * Loops a timed-mode demo. Every 3.5 s, AnimationCoroutine restarts a tween that slides a second
 * Fuzzy and a finger toward a point, after which RewardTime raises time from 15 to 16 and
 * lengthens the timer fill. FadeOut at 2.5 s fades everything except the caption, and FadeBackIn
 * resets percent and time while fading back in, finishing as the next cycle starts. OnGUI reads
 * percent, alpha and time each frame to lay out two rotated Fuzzys and a three-part timer bar with
 * its fill.
 */
using UnityEngine;
using System.Collections;

public class T8 : Tutorial
{
    public Texture2D fuzzy;
    public Texture2D frown;
    public Texture2D pointer;
    public Texture2D finger;
    public Texture2D[] TA_timer;
    public Texture2D[] TA_timerFront;
    GUIStyle right_st, left_st, tback_st, tfront_st;
    float percent;
    float alpha = 1;
    /// <summary>
    /// The seconds shown by the demo bar; this only moves between 15 and 16.
    /// </summary>
    float time = 15;

    protected override void Start()
    {
        base.Start();

        right_st = new GUIStyle();
        right_st.alignment = TextAnchor.MiddleRight;

        left_st = new GUIStyle();
        left_st.alignment = TextAnchor.MiddleLeft;

        tback_st = new GUIStyle();
        tfront_st = new GUIStyle();

        StartCoroutine("AnimationCoroutine");
    }

    protected override void OnGUI()
    {
        // Applies to everything drawn until the colour is reset to white below, so the caption
        // stays opaque during fades.
        GUI.color = new Color(1, 1, 1, alpha);
        GUI.BeginGroup(new Rect(trim.x, trim.y, area, area));

        // At percent 1 this is (0.17, −0.155)·area; it moves the second Fuzzy and the finger
        // together.
        Vector2 point = new Vector2(area * 0.17F, area * -0.155F) * percent;

        GUI.BeginGroup(new Rect(area * 0.45F, area * 0.35F, area * 0.3F, area * 0.3F));

        // A half turn at 0.6 scale about the group's centre; the matrix is reset before EndGroup
        // so later drawing is unaffected.
        GUIUtility.ScaleAroundPivot(new Vector2(0.6F, 0.6F), new Vector2(area * 0.15F, area * 0.15F));
        GUIUtility.RotateAroundPivot(180, new Vector2(area * 0.15F, area * 0.15F));

        GUI.DrawTexture(new Rect(0, 0, area * 0.3F, area * 0.3F), fuzzy, ScaleMode.ScaleToFit);

        GUI.Box(new Rect(area * 0.05F, area * 0.05F, area * 0.08F, area * 0.08F), textures[0], center);
        GUI.DrawTexture(new Rect(area * 0.06F, area * 0.0575F, area * 0.055F, area * 0.055F), textures[1]);

        GUI.Box(new Rect(area * 0.175F, area * 0.05F, area * 0.08F, area * 0.08F), textures[0], center);
        GUI.DrawTexture(new Rect(area * 0.185F, area * 0.0575F, area * 0.055F, area * 0.055F), textures[1]);

        GUI.DrawTexture(new Rect(area * 0.03F, area * 0.165F, area * 0.24F, area * 0.24F), frown, ScaleMode.ScaleToFit);

        GUI.matrix = Matrix4x4.identity;
        GUI.EndGroup();


        // The group starts 0.28 across and, at percent 1, ends 0.45 across and 0.195 down.
        GUI.BeginGroup(new Rect(point.x + area * 0.28F, point.y + area * 0.35F, area * 0.3F, area * 0.3F));

        GUIUtility.ScaleAroundPivot(new Vector2(0.6F, 0.6F), new Vector2(area * 0.15F, area * 0.15F));
        GUIUtility.RotateAroundPivot(180, new Vector2(area * 0.15F, area * 0.15F));

        GUI.DrawTexture(new Rect(0, 0, area * 0.3F, area * 0.3F), fuzzy, ScaleMode.ScaleToFit);

        GUI.Box(new Rect(area * 0.05F, area * 0.05F, area * 0.08F, area * 0.08F), textures[0], center);
        GUI.DrawTexture(new Rect(area * 0.06F, area * 0.0575F, area * 0.055F, area * 0.055F), textures[1]);

        GUI.Box(new Rect(area * 0.175F, area * 0.05F, area * 0.08F, area * 0.08F), textures[0], center);
        GUI.DrawTexture(new Rect(area * 0.185F, area * 0.0575F, area * 0.055F, area * 0.055F), textures[1]);

        GUI.matrix = Matrix4x4.identity;
        GUI.EndGroup();


        GUI.BeginGroup(new Rect(0, area * 0.6F, area, area * 0.2F));

        // p is the fill fraction. With k ≈ 6.601, time 15 gives p ≈ 0.255 and time 16 gives p ≈
        // 0.289.
        float SIDE_PAD = Screen.width * (portrait ? 0.02F : 0.01F), k = 20 / (3 * (1 + 0.01F)), p = (k * (1 - 0.01F) * time * time / 60 + 0.01F * k * time) / 100;
        // Each end cap is 5% of the screen width and the middle takes the rest, so caps plus
        // middle add up to about the area width.
        int SIDE_SIZE = Mathf.RoundToInt(Screen.width * 0.05F), SIDE_WIDTH = Mathf.RoundToInt(area - Screen.width * 0.1F);

        GUI.BeginGroup(new Rect(0, 0, SIDE_SIZE, Screen.height * 0.1F));
        // The group clips the 40×-wide box to SIDE_SIZE, leaving only the left-aligned left end of
        // the texture visible.
        GUI.Box(new Rect(0, 0, SIDE_SIZE * 40, Screen.height * 0.1F), TA_timer[0], left_st);
        GUI.EndGroup();

        GUI.BeginGroup(new Rect(SIDE_SIZE, 0, SIDE_WIDTH, Screen.height * 0.1F));
        tback_st.normal.background = TA_timer[1];
        GUI.Box(new Rect(0, 0, SIDE_WIDTH, Screen.height * 0.1F), string.Empty, tback_st);
        GUI.EndGroup();

        GUI.BeginGroup(new Rect(SIDE_SIZE + SIDE_WIDTH, 0, SIDE_SIZE, Screen.height * 0.1F));
        // Shifted left by 39 widths so that the right-aligned right end of the 40×-wide box lands
        // inside the SIDE_SIZE clip.
        GUI.Box(new Rect(-SIDE_SIZE * 39, 0, SIDE_SIZE * 40, Screen.height * 0.1F), TA_timer[2], right_st);
        GUI.EndGroup();

        // 15/time truncates: time 15 gives index 1, and any time above 15 gives 0. Min caps the
        // index at 2 for times below 7.5.
        tfront_st.normal.background = TA_timerFront[Mathf.Min((int)(15 / time), 2)];
        // The fill is inset SIDE_PAD from each side and spans 20.5% to 79.5% of the bar height.
        GUI.Box(new Rect(SIDE_PAD, Screen.height * 0.1F * 0.205F, (area - SIDE_PAD * 2) * p, Screen.height * 0.1F * 0.59F), string.Empty, tfront_st);

        GUI.EndGroup();


        GUI.EndGroup();


        // The finger follows the same point offset as the moving Fuzzy.
        GUI.DrawTexture(new Rect(point.x + trim.x + area * 0.375F, point.y + trim.y, area * 0.5F, area * 0.5F), finger, ScaleMode.ScaleToFit);

        GUI.color = Color.white;
        GUI.Label(new Rect(trim.x + area * 0.1F, trim.y + area * (portrait ? 0.7F : 0.625F), area * 0.8F, area * 0.3F), "Levels from 9 on are timed.\nMatching a Smile earns you a time bonus!", Fonts.desStyCen);

        base.OnGUI();
    }

    IEnumerator AnimationCoroutine()
    {
        while (true)
        {
            iTween.ValueTo(gameObject, iTween.Hash("from", 0F, "to", 1F, "time", 1.25F, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "SetPercent", "oncomplete", "RewardTime"));
            Invoke("FadeOut", 2.5F);
            // 3.5 s covers the 1.25 s slide, the pause, the 0.5 s fade-out starting at 2.5 s and
            // the 0.5 s fade-in.
            yield return new WaitForSeconds(3.5F);
        }
    }

    void RewardTime()
    {
        // Runs once the slide completes.
        iTween.ValueTo(gameObject, iTween.Hash("from", 15F, "to", 16F, "time", 0.5F, "easetype", iTween.EaseType.easeOutExpo, "onupdate", "SetTime"));
    }

    void FadeOut()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 1F, "to", 0F, "time", 0.5F, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "SetAlpha", "oncomplete", "FadeBackIn"));
    }

    void FadeBackIn()
    {
        // Reset while everything is fully transparent, so the jump back is not visible.
        percent = 0;
        time = 15;
        iTween.ValueTo(gameObject, iTween.Hash("from", 0F, "to", 1F, "time", 0.5F, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "SetAlpha"));
    }

    void SetTime(float newVal)
    {
        time = newVal;
    }

    void SetAlpha(float newVal)
    {
        alpha = newVal;
    }

    void SetPercent(float newVal)
    {
        percent = newVal;
    }
}
