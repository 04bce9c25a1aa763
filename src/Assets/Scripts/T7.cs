/*
 * Draws a static game-mode card made of a picture, an icon box with a count label and a caption. A
 * coroutine keeps spawning particle effects over the picture for as long as the object lives.
 */
using UnityEngine;
using System.Collections;

public class T7 : Tutorial
{
    public GameObject particles;

    protected override void Start()
    {
        base.Start();
        StartCoroutine("ParticlesCoroutine");
    }

    protected override void OnGUI()
    {
        GUI.BeginGroup(new Rect(trim.x, trim.y, area, area));

        GUI.DrawTexture(new Rect(area * 0.25F, area * 0.05F, area * 0.5F, area * 0.5F), textures[0]);
        GUI.Box(new Rect(area * 0.4F, area * 0.5F, area * 0.2F, area * 0.15F), textures[1], center);
        GUI.Box(new Rect(area * 0.4F, area * 0.5275F, area * 0.085F, area * 0.085F), textures[2], center);
        // Drawn over the right part of the box, level with its top edge.
        GUI.Label(new Rect(area * 0.475F, area * 0.5F, area * 0.1F, area * 0.15F), "4", Fonts.desStyCen);
        GUI.Label(new Rect(area * 0.1F, area * (portrait ? 0.7F : 0.625F), area * 0.8F, area * 0.3F), "New game mode!\nClear all Wheezys to win!", Fonts.desStyCen);

        GUI.EndGroup();

        base.OnGUI();
    }

    IEnumerator ParticlesCoroutine()
    {
        while (true)
        {
            // Picks a random spot between 0.25 and 0.75 of the area across and between 0.4 and
            // 0.55 down, waiting 0.6 to 1 s between spawns.
            Instantiate(particles, new Vector3(trim.x + area * 0.25F + Random.Range(0, area * 0.5F), trim.y + area * 0.4F + Random.Range(0, area * 0.15F), 0), Quaternion.identity);
            yield return new WaitForSeconds(Random.Range(0.6F, 1.0F));
        }
    }
}
