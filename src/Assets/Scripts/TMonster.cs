/*
 * Builds a monster's preview in the upper part of the page's square: a tile sprite chosen by type,
 * with four copies of the eye prefab as its children. The two lower quads become mouth curves,
 * turned 180 and 270 degrees, with their irises hidden. The two upper quads take their eye and
 * iris ids from Home, passing t by reference. The labels come from TYPE's tables.
 */
using UnityEngine;

// A page that shows one monster: its tile with eyes on top and a mouth below, built again on
// each Start, and its name and description while showDetails is on.
public class TMonster : Tutorial
{
	public tk2dSprite tilePrefab, eyePrefab;
	public int type;
	public bool showDetails = true;

	protected tk2dSprite tile;
	protected tk2dSprite[,] quads;

	protected override void Start()
	{
		base.Start();
		// Calling Start again replaces the previous tile, together with its child quads.
		if (tile) Destroy(tile.gameObject);
		float size = area * 0.3f;
		// Rescaling the prefabs sets the size of every copy made below to 30% of area.
		tilePrefab.scale = eyePrefab.transform.localScale = new Vector3(size, size, 1f);
		Pupil.range = 1f / 30f;

		// Subtracting from Screen.height turns the page's top-down layout into world y, 0.35 of
		// area below the top of the square.
		Vector3 position = new Vector3(trim.x + area * 0.5f, Screen.height - trim.y - area * 0.35f, 0f);
		tile = ((GameObject)Instantiate(tilePrefab.gameObject, position, Quaternion.identity)).GetComponent<tk2dSprite>();
		// Boomy (9) uses sprite 25; every other type uses 16 + type, so Fuzzy is 16.
		tile.spriteId = type == 9 ? 25 : 16 + type;
		quads = new tk2dSprite[2, 2];
		int t = type;
		for (int i = 0; i < 2; i++)
		{
			for (int j = 0; j < 2; j++)
			{
				// Each quad sits a quarter of the tile size off centre on both axes (i and j of 0
				// or 1 give -size/4 or +size/4), slightly in front of the tile.
				quads[i, j] = ((GameObject)Instantiate(eyePrefab.gameObject, position + new Vector3((i - 0.5f) * size * 0.5f, (j - 0.5f) * size * 0.5f, -0.1f), Quaternion.identity)).GetComponent<tk2dSprite>();
				quads[i, j].transform.parent = tile.transform;
				tk2dSprite iris = quads[i, j].transform.GetChild(0).GetComponent<tk2dSprite>();
				if (j == 0)
				{
					quads[i, j].spriteId = Quad.RandomCurve(2 - i, type);
					quads[i, j].transform.rotation = Quaternion.Euler(0f, 0f, i == 0 ? 180f : 270f);
					iris.gameObject.active = false;
					continue;
				}
				quads[i, j].spriteId = Home.GetEyeId(ref t);
				// After GetEyeId, a t of 6 shows the eye with no iris, mirrored on the right;
				// otherwise a t of 4 mirrors the right-hand iris.
				if (t == 6)
				{
					iris.gameObject.active = false;
					if (i > 0) quads[i, j].FlipX();
				}
				else
				{
					iris.spriteId = Home.GetIrisId(ref t);
					if (t == 4 && i > 0) iris.FlipX();
				}
			}
		}
	}

	protected override void OnGUI()
	{
		// A type outside the names table shows no labels, only the button.
		if (showDetails && type < TYPE.names.Length)
		{
			GUI.Label(new Rect(trim.x + area * 0.1f, trim.y + area * 0.6f, area * 0.8f, area * 0.1f), TYPE.names[type], Fonts.titSty);
			GUI.Label(new Rect(trim.x + area * 0.1f, trim.y + area * 0.7f, area * 0.8f, area * 0.25f), TYPE.descriptions[type], Fonts.desStyCen);
		}
		base.OnGUI();
	}
}
