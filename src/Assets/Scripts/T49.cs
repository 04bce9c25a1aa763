/*
 * Shows a looping demo in which one tile infects its neighbour. Spawn builds two tiles, each with
 * a 2×2 grid of child quads, then schedules Infect. Infect shakes the left tile and sends
 * particles, and DelayedInfect then turns the right tile into PLAGUE. The right tile's state
 * (types[1] and the quads array) is shared: DelayedInfect edits it, DestroyTiles resets types[1]
 * to DEATH, and FadeBackIn calls Spawn again, so the cycle repeats while OnGUI fades a light
 * overlay in and out over the swap.
 */
using UnityEngine;

public class T49 : Tutorial
{
    public GameObject particles;
    public tk2dSprite sprite;
    public tk2dSprite eye;
    tk2dSprite[] tiles;
    tk2dSprite[,] quads;
    float alpha = 1;
    /// <summary>
    /// Index 0 is the tile that infects and index 1 the tile that changes. DelayedInfect overwrites
    /// index 1, and DestroyTiles restores it before the next Spawn reads it.
    /// </summary>
    TYPE.ENUM[] types = new TYPE.ENUM[2] { TYPE.ENUM.INFECT, TYPE.ENUM.DEATH };

    protected override void Start()
    {
        base.Start();
        Spawn();
    }

    void Spawn()
    {
        Tile.size = (portrait ? Screen.height : Screen.width) * 0.135f;
        // Tile.size cancels out here, so the range always works out to 1/30.
        Pupil.range = Tile.size / 30 / Tile.size;

        sprite.scale = eye.transform.localScale = new Vector3(Tile.size, Tile.size, 1);
        tiles = new tk2dSprite[2];

        for (int i = 0; i < 2; i++)
        {
            // Tiles sit at 0.375 and 0.625 of the area across, at mid-height; with area 800 that
            // is 300 and 500 past trim.x.
            tiles[i] = (Instantiate(sprite.gameObject, new Vector3(trim.x + area * 0.375f + area * 0.25f * i, trim.y + area * 0.5f, -6), Quaternion.identity) as GameObject).GetComponent<tk2dSprite>();
            tiles[i].spriteId = 16 + (int)types[i];

            // Recreated for each tile, so after the loop it holds only the second tile's quads,
            // which are the ones DelayedInfect later edits.
            quads = new tk2dSprite[2, 2];

            for (int x = 0; x < 2; x++)
            {
                for (int y = 0; y < 2; y++)
                {
                    // Each quad is offset ±Tile.size/4 from the tile centre (index 0 gives
                    // −size/4, index 1 gives +size/4). It is parented so it shakes and is
                    // destroyed with its tile.
                    quads[x, y] = (Instantiate(eye.gameObject, new Vector3(tiles[i].transform.position.x + 0.5f * (x * Tile.size - Tile.size / 2), tiles[i].transform.position.y + 0.5f * (y * Tile.size - Tile.size / 2), -6.1F), Quaternion.identity) as GameObject).GetComponent<tk2dSprite>();
                    quads[x, y].transform.parent = tiles[i].transform;
                }
            }

            quads[1, 0].spriteId = Quad.RandomCurve(2, (int)types[i]);
            quads[1, 0].transform.rotation = Quaternion.Euler(0, 0, 0);
            quads[1, 0].transform.GetChild(0).gameObject.active = false;

            quads[0, 0].spriteId = Quad.RandomCurve(1, (int)types[i]);
            quads[0, 0].transform.rotation = Quaternion.Euler(0, 0, 90);
            quads[0, 0].transform.GetChild(0).gameObject.active = false;

            for (int y = 0; y < 2; y++)
            {
                // For INFECT the child sprite is switched; for DEATH the child is hidden and the
                // second quad is mirrored.
                quads[y, 1].spriteId = types[i] == TYPE.ENUM.INFECT ? 31 : 34;

                if (types[i] == TYPE.ENUM.DEATH)
                {
                    quads[y, 1].transform.GetChild(0).gameObject.active = false;

                    if (y > 0)
                        quads[y, 1].FlipX();
                }

                else
                    quads[y, 1].transform.GetChild(0).GetComponent<tk2dSprite>().spriteId = 39;
            }
        }

        // Starts the cycle; FadeBackIn calls Spawn again, which re-arms this call.
        Invoke("Infect", 1);
    }

    protected override void OnGUI()
    {
        GUI.BeginGroup(new Rect(trim.x, trim.y, area, area));

        // At alpha 1 nothing is drawn. At 0.5 the overlay byte is 127 after truncation, and at 0
        // the overlay fully covers the area.
        if (alpha < 1)
        {
            GUI.color = new Color32(243, 243, 243, (byte)((1 - alpha) * 255));
            GUI.DrawTexture(new Rect(0, 0, area, area), Image.pixel);
            GUI.color = Color.white;
        }

        GUI.Label(new Rect(area * 0.1F, area * (portrait ? 0.7F : 0.625F), area * 0.8F, area * 0.3F), "When a Spooky gets sick Nasty things happen", Fonts.desStyCen);

        GUI.EndGroup();

        base.OnGUI();
    }

    protected override void ChangeOrientation()
    {
        base.ChangeOrientation();

        for (int i = 0; i < 2; i++)
        {
            // Tiles destroyed by DestroyTiles test false, so an orientation change between
            // fade-out and respawn skips them.
            if (tiles[i])
                tiles[i].transform.position = new Vector3(trim.x + area * 0.375f + area * 0.25f * i, trim.y + area * 0.5f, -6);
        }
    }

    void ParticleSystem()
    {
        // Picks a random spot between 0.5 and 0.8 of the area across and between 0.4 and 0.55
        // down.
        Instantiate(particles, new Vector3(trim.x + area * 0.5F + Random.Range(0, area * 0.3F), trim.y + area * 0.4F + Random.Range(0, area * 0.15F), 0), Quaternion.identity);
    }

    void Infect()
    {
        // Four bursts, each after a random delay of up to 0.4 s.
        for (int i = 0; i < 4; i++)
            Invoke("ParticleSystem", Random.Range(0, 0.4F));

        iTween.ShakeRotation(tiles[0].gameObject, iTween.Hash("z", 10, "time", 0.5F));
        Invoke("DelayedInfect", 0.1F);
    }

    void DelayedInfect()
    {
        tiles[1].spriteId = 20;
        types[1] = TYPE.ENUM.PLAGUE;

        for (int i = 0; i < 2; i++)
        {
            quads[i, 1].spriteId = 32;
            quads[i, 1].transform.GetChild(0).gameObject.active = true;
            quads[i, 1].transform.GetChild(0).GetComponent<tk2dSprite>().spriteId = 40;

            if (i > 0)
                quads[i, 1].transform.GetChild(0).GetComponent<tk2dSprite>().FlipX();
        }

        // Passes 4 as the type argument in place of the tile's own type value used in Spawn.
        for (int x = 0; x < 2; x++)
            quads[x, 0].spriteId = Quad.RandomCurve(x + 1, 4);

        iTween.ShakeScale(tiles[1].gameObject, iTween.Hash("x", 0.25F, "y", 0.25F, "time", 0.25F));
        // The fade-out starts 1.5 s later. DestroyTiles, run on completion, has to happen before
        // FadeBackIn fires at 2.75 s; otherwise the new tiles would be destroyed and Spawn would
        // still see types[1] as PLAGUE.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1F, "to", 0F, "onupdate", "SetAlpha", "delay", 1.5F, "oncomplete", "DestroyTiles"));
        Invoke("FadeBackIn", 2.75F);
    }

    void FadeBackIn()
    {
        Spawn();
        iTween.ValueTo(gameObject, iTween.Hash("from", 0F, "to", 1F, "onupdate", "SetAlpha"));
    }

    void DestroyTiles()
    {
        Destroy(tiles[0].gameObject);
        Destroy(tiles[1].gameObject);

        types[1] = TYPE.ENUM.DEATH;
    }

    void SetAlpha(float newVal)
    {
        alpha = newVal;
    }
}
