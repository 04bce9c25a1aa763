/*
 * Animates a TMonster with two strips of boxes scrolling past its sides in opposite directions.
 * Update advances two offsets at a speed derived from longSide, and OnGUI wraps each box so the
 * strips loop. Start also enlarges and shifts some quads.
 */
using UnityEngine;

public class T9 : TMonster
{
    float chain1, chain2, chainSpeed;

    protected override void Start()
    {
        base.Start();
        // Scales the speed by the long side; a long side of 1024 gives 50 pixels per second.
        chainSpeed = longSide / 1024 * 50;

        // Both quads take 1.1 times the original scale of quads[0,0].
        quads[0, 0].transform.localScale = quads[1, 1].transform.localScale = quads[0, 0].transform.localScale * 1.1F;

        Vector3 pos = quads[0, 0].transform.localPosition;
        quads[0, 0].transform.localPosition = new Vector3(pos.x, pos.y * 1.1F, pos.z);

        pos = quads[1, 1].transform.localPosition;
        quads[1, 1].transform.localPosition = new Vector3(pos.x, pos.y * 0.9F, pos.z);

        pos = quads[1, 0].transform.localPosition;
        quads[1, 0].scale = new Vector3(0.9F, 0.9F, 1);
        quads[1, 0].transform.localPosition = new Vector3(pos.x * 1.2F, pos.y * 1.1F, pos.z);
    }

    protected override void Update()
    {
        base.Update();
        chain1 += chainSpeed * Time.deltaTime;
        chain2 -= chainSpeed * Time.deltaTime;
    }

    protected override void OnGUI()
    {
        // 6 boxes per column in portrait and 4 otherwise, each Screen.height/count tall.
        int count = portrait ? 6 : 4, height = Screen.height / count;

        for (int i = 0; i < count + 2; i++)
        {
            int nHeight = (int)(height * i + chain1);

            // Wraps by a full cycle of Screen.height + height. With Screen.height 1200 and count 6
            // (height 200), a box at 1300 moves to −100.
            while (nHeight > Screen.height)
                nHeight -= Screen.height + height;

            GUI.Box(new Rect(height * 0.1F, nHeight, height, height), textures[1], center);
        }

        for (int j = -2; j < count; j++)
        {
            int nHeight = (int)(height * j + chain2);

            // Mirrors the wrap for the upward strip on the right edge once a box is wholly above
            // the top.
            while (nHeight < -height)
                nHeight += Screen.height + height;

            GUI.Box(new Rect(Screen.width - height * 1.1F, nHeight, height, height), textures[1], center);
        }

        base.OnGUI();
    }
}
