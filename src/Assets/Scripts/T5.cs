/*
 * Runs a looping rotation demo on a TMonster tile. Step fires every two seconds and animates a
 * finger in; through DoneFinger it then plays a tap ring and a quarter turn of the tile that
 * increments rotations. Once two turns have completed, Step destroys the tile and spawns
 * particles, and ResetRotations rebuilds the tile a second later and clears the count. While the
 * tile exists, Update randomly swaps the sprites of the row-0 quads.
 */
using UnityEngine;

public class T5 : TMonster
{
    public Texture2D pointer;
    public Texture2D click;
    public Texture2D fingerTex;
    public Texture2D tapTex;
    public GameObject particles;
    int rotations;
    float finger;
    float tap;

    protected override void Start()
    {
        base.Start();

        showDetails = false;
        tile.spriteId = 29;

        // Hides the quads[i,1] pair and presets their child sprites; ResetRotations repeats this
        // after base.Start rebuilds the tile.
        for (int i = 0; i < 2; i++)
        {
            quads[i, 1].gameObject.active = false;
            quads[i, 1].transform.GetChild(0).GetComponent<tk2dSprite>().spriteId = 47;
        }

        Step();
    }

    protected override void Update()
    {
        base.Update();

        // The tile is missing from when Step destroys it until ResetRotations rebuilds it a second
        // later.
        if (!tile)
            return;

        // Passes on roughly one frame in six. A quad showing sprite 35 then leaves it one time in
        // ten; any other quad switches to 35 one time in eight, or otherwise to a random robo
        // curve.
        if (Random.Range(0, 6) == 0)
        {
            for (int i = 0; i < 2; i++)
            {
                if (quads[i, 0].spriteId == 35)
                {
                    if (Random.Range(0, 10) == 0)
                        quads[i, 0].spriteId = 69 + Random.Range(0, Quad.ROBO_NUM_CURVES);
                }

                else
                {
                    if (Random.Range(0, 8) == 0)
                        quads[i, 0].spriteId = 35;
                    else
                        quads[i, 0].spriteId = 69 + Random.Range(0, Quad.ROBO_NUM_CURVES);
                }
            }
        }
    }

    protected override void OnGUI()
    {
        GUI.BeginGroup(new Rect(trim.x, trim.y, area, area));

        if (tap > 0)
        {
            // tap scales the tap texture around the area centre. It overshoots with the elastic
            // ease, and ResetTap then shrinks it back to 0.
            GUIUtility.ScaleAroundPivot(new Vector2(tap, tap), new Vector2(area * 0.5F, area * 0.5F));
            GUI.DrawTexture(new Rect(area * 0.35F, area * 0.35F, area * 0.3F, area * 0.3F), tapTex);
            GUI.matrix = Matrix4x4.identity;
        }

        GUI.Label(new Rect(area * 0.1F, area * (portrait ? 0.7F : 0.625F), area * 0.8F, area * 0.3F), "Boomys only shake every 3 rotations\nOr every time Tiles swap", Fonts.desStyCen);

        GUI.EndGroup();

        // As finger goes from 0 to 1, the finger texture moves from 0.65 to 0.45 of the area
        // across and from −0.35 to −0.15 down, onto the tile.
        GUI.DrawTexture(new Rect(trim.x + area * 0.65F - area * 0.2F * finger, trim.y - area * 0.35F + area * 0.2F * finger, area * 0.7F, area * 0.7F), fingerTex, ScaleMode.ScaleToFit);

        base.OnGUI();
    }

    void Step()
    {
        // rotations counts completed turns, so the call after two turns takes the else branch.
        // With calls at 0, 2 and 4 s, the tile is destroyed at 4 s, rebuilt at 5 s, and rotating
        // resumes at 6 s.
        if (rotations < 2)
            iTween.ValueTo(gameObject, iTween.Hash("from", 0F, "to", 1F, "easetype", iTween.EaseType.easeInExpo, "onupdate", "SetFinger", "oncomplete", "DoneFinger"));

        else
        {
            Destroy(tile.gameObject);
            Instantiate(particles, new Vector3(Screen.width / 2F, Screen.height / 2F, 0), Quaternion.identity);
            Invoke("ResetRotations", 1);
        }

        // Re-armed on every path, so the loop never ends.
        Invoke("Step", 2);
    }

    void DoneFinger()
    {
        // RotateBy amounts are fractions of a full turn, so −0.25 is a quarter turn.
        // oncompletetarget sends IncrementRotations to this object rather than to the tile being
        // tweened.
        iTween.RotateBy(tile.gameObject, iTween.Hash("z", -0.25F, "oncomplete", "IncrementRotations", "oncompletetarget", gameObject));
        iTween.ValueTo(gameObject, iTween.Hash("from", 0F, "to", 1F, "time", 0.5F, "onupdate", "SetTap", "easetype", iTween.EaseType.easeOutElastic, "oncomplete", "ResetTap"));
        // Runs alongside the tap, sliding the finger back out.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1F, "to", 0F, "easetype", iTween.EaseType.easeOutExpo, "onupdate", "SetFinger"));
    }

    void ResetRotations()
    {
        // Reruns the base setup to recreate the destroyed tile, so the customisation done in Start
        // is repeated below.
        base.Start();
        tile.spriteId = 29;

        for (int i = 0; i < 2; i++)
        {
            quads[i, 1].gameObject.active = false;
            quads[i, 1].transform.GetChild(0).GetComponent<tk2dSprite>().spriteId = 47;
        }

        // Grows the tile from zero to full size with an elastic pop.
        tile.transform.localScale = Vector3.zero;
        iTween.ScaleTo(tile.gameObject, iTween.Hash("scale", Vector3.one, "easetype", iTween.EaseType.easeOutElastic));
        rotations = 0;
    }

    void IncrementRotations()
    {
        rotations++;
    }

    void ResetTap()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 1F, "to", 0F, "time", 0.25F, "onupdate", "SetTap", "easetype", iTween.EaseType.easeOutExpo));
    }

    void SetTap(float newVal)
    {
        tap = newVal;
    }

    void SetFinger(float newVal)
    {
        finger = newVal;
    }
}
