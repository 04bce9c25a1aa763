/*
 * Lays out and fills the board. Start records this instance in entity, moves to the next level
 * unless game is 3, then SpawnIsles sizes the board with GetSizes and builds the islands and
 * tiles. Tiles live in a flat array indexed x + y * size.x and are reached through refs, a grid of
 * cell-to-tile indices. Update redoes the sizes and moves every tile and island when the screen
 * switches between portrait and landscape. Outside Game the islands scale in and SpawnNext pops
 * the tiles in one by one; in Game only the intro percents are tweened here.
 */
using System.Collections.Generic;
using UnityEngine;

// The board: its sizes on the screen, the islands and tiles of the level being played, and the
// counters that Game and Glossary share.
public class Main : MonoBehaviour
{
	/// <summary>
	/// Spaces the starts of the four intro tweens in SpawnIsles: delays of 0, 0.25, 0.5 and 0.75 s.
	/// </summary>
	public const float tweenSpeed = 0.25f;

	/// <summary>
	/// The last Main to Start. Being static, it can outlive its scene and point at a destroyed
	/// board, which Program.Print tests for.
	/// </summary>
	public static Main entity;
	public static bool wild, victory;
	public static int score, missedStars;

	public tk2dSprite tile, isle, eye, star, selector;
	public GameObject water;

	public Level current;
	public Idx2 size;
	public bool timed, portrait, mixed, ended, started;
	public float area, areaHalf, left, bottom, fingeroffset, randRot;
	public Vector2 trim;
	public GUIStyle center_st, right_st, left_st;

	public float[] scorePercents = new float[12];
	public float[] introPercents = new float[4];
	/// <summary>
	/// introStep stays -1 until SpawnIsles starts a Game intro.
	/// </summary>
	public int introStep = -1, resetCount, spawnidx, rotations, moves, closeCalls, curves, eyes, blanks, smiles, exploWh, exploTi, dangerTi;
	public int[] scors = new int[2], types = new int[12], faces = new int[3];
	public List<float> taps = new List<float>();
	public List<Tile> bombs = new List<Tile>(), infection = new List<Tile>(), available = new List<Tile>();

	public Transform iparent;
	public GameObject snowinst;
	public tk2dSprite selectorinst;
	public tk2dSprite[,] isles;
	/// <summary>
	/// Indexed by Index(x, y); refs holds, for each cell, the Idx2 of the tile that stands there.
	/// </summary>
	public Tile[] tiles;
	public Idx2[,] refs;

	protected virtual void Start()
	{
		entity = this;
		center_st = Style(TextAnchor.MiddleCenter);
		right_st = Style(TextAnchor.MiddleRight);
		left_st = Style(TextAnchor.MiddleLeft);
		// When game is 3, current and size must already hold the level, because SpawnIsles reads
		// both.
		if (Level.game != 3) NewLevel();
		// One selector copy serves the whole board and stays hidden until it is used.
		selectorinst = ((GameObject)Instantiate(selector.gameObject)).GetComponent<tk2dSprite>();
		selectorinst.gameObject.active = false;
		SpawnIsles();
	}

	static GUIStyle Style(TextAnchor alignment)
	{
		GUIStyle style = new GUIStyle();
		style.alignment = alignment;
		return style;
	}

	protected virtual void Update()
	{
		// Only a switch between portrait and landscape triggers a new layout; a resize that keeps
		// the orientation is not picked up.
		if ((Screen.height > Screen.width) != portrait)
		{
			GetSizes();
			// Before SpawnIsles there are no tiles or islands to move.
			if (tiles == null) return;
			foreach (Tile t in tiles)
			{
				t.pos = CellPosition(t.x, t.y);
				// Tiles without a sprite only get their pos updated.
				if (t.sprite) t.getTransform().position = t.pos;
			}
			iparent.position = BoardCentre();
			// Cells of type 13 have no island, so their entry is null and is skipped.
			for (int x = 0; x < size.x; x++) for (int y = 0; y < size.y; y++)
				if (isles[x, y]) isles[x, y].transform.position = SetZ(CellPosition(x, y), 1f);
		}
	}

	// The board stands in the middle of the screen, a little above its centre.
	protected virtual void GetSizes()
	{
		portrait = Screen.height > Screen.width;
		// area is the screen's short side, and trim centres that square on the long side: on
		// 800x480, area is 480 and trim is (160, 0).
		area = portrait ? Screen.width : Screen.height;
		areaHalf = area / 2f;
		trim = new Vector2(portrait ? 0f : (Screen.width - area) / 2f, portrait ? (Screen.height - area) / 2f : 0f);
		// The larger board side fits into 90% of area, capped at 30% of area and floored to whole
		// pixels: area 480 and a 6x5 board give floor(min(72, 144)) = 72.
		Tile.size = Mathf.Floor(Mathf.Min(area * 0.9f / Mathf.Max(size.x, size.y), area * 0.3f));
		Tile.half = Tile.size / 2f;
		Tile.quarter = Tile.size / 4f;
		Tile.reach = Tile.half;
		// This works out to 1/30 for any tile size other than zero.
		Pupil.range = Tile.size / 30f / Tile.size;
		// left centres the board across. Below it, outside game 3, bottom centres the board and
		// lifts it by 5% of the height: 800x480 with 6x5 tiles of 72 gives left 184 and bottom
		// (480 - 360) / 2 + 24 = 84.
		left = (Screen.width - size.x * Tile.size) / 2f;
		// The glossary writes its descriptions below its board, so that board stands at the top.
		bottom = Level.game == 3 ? Screen.height * 0.95f - size.y * Tile.size : (Screen.height - size.y * Tile.size) / 2f + Screen.height * 0.05f;
		fingeroffset = 0f;
		AutoResize.ratio = (portrait ? Screen.height : Screen.width) / 1024f;
		// The prefabs are rescaled here, so every later Instantiate of tile, eye or isle comes out
		// at the new tile size.
		tile.scale = eye.transform.localScale = new Vector3(Tile.size, Tile.size, 1f);
		isle.scale = new Vector3(Tile.size, Tile.size, 1f);
	}

	Vector3 BoardCentre()
	{
		// A 6x5 board centres on cell (2.5, 2), between its two middle columns.
		return CellPosition(size.x / 2f - 0.5f, size.y / 2f - 0.5f);
	}

	public Vector3 CellPosition(float x, float y)
	{
		// Gives the centre of a cell, with y growing upward from bottom; fractional cells are
		// allowed.
		return new Vector3(left + (x + 0.5f) * Tile.size, bottom + (y + 0.5f) * Tile.size, 0f);
	}

	// The level after the one just played: Level.idx and puzzleidx hold the 0-based index of the next.
	protected virtual void NewLevel()
	{
		// Game 1 advances puzzleidx and every other game advances idx; only game 0 sets mixed.
		if (Level.game == 1) Level.puzzleidx++;
		else Level.idx++;
		mixed = Level.game == 0;
		current = Level.Current();
		size = current.size;
	}

	// Islands pop in as one; the tiles wait in available for SpawnNext.
	public void SpawnIsles()
	{
		GetSizes();
		iparent = new GameObject("IParent").transform;
		iparent.position = BoardCentre();
		isles = new tk2dSprite[size.x, size.y];
		refs = new Idx2[size.x, size.y];
		tiles = new Tile[size.x * size.y];
		bombs.Clear();
		infection.Clear();
		available = new List<Tile>();
		spawnidx = blanks = 0;
		for (int x = 0; x < size.x; x++)
		{
			for (int y = 0; y < size.y; y++)
			{
				int type = current.types[x, y];
				// Type 13 gets no island, but a Tile is still made for that cell.
				if (type != 13)
				{
					isles[x, y] = ((GameObject)Instantiate(isle.gameObject, SetZ(CellPosition(x, y), 1f), Quaternion.identity)).GetComponent<tk2dSprite>();
					isles[x, y].gameObject.name = "Isle_" + x + "_" + y;
					isles[x, y].transform.parent = iparent;
				}
				// A type of -1 asks for a random pick from the level's start types.
				Tile t = new Tile(x, y, type == -1 ? Tile.PickRandom(current.start.types) : type, current.forces[x, y]);
				tiles[Index(x, y)] = t;
				refs[x, y] = t.idx;
				// Blank cells are counted and never enter available, so they never pop in.
				if (t.HasNoTile()) blanks++;
				else
				{
					t.AddFace(false);
					// Faces are built hidden, and SpawnNext shows each tile when its turn comes.
					t.getGameObject().active = false;
					available.Add(t);
				}
			}
		}
		if (this is Game) ((Game)this).ScanSmiles(false, false);
		// The islands start at scale zero and grow from the board centre, where iparent was
		// placed.
		iparent.localScale = Vector3.zero;

		// Game's intro pops the tiles in once the goals are shown; elsewhere they pop in at once.
		if (!(this is Game))
		{
			// The tween lasts 1 s plus 0.0375 s per tile, the same pace as SpawnNext, so 20 tiles
			// give 1.75 s; its onstart begins the SpawnNext chain.
			iTween.ScaleTo(iparent.gameObject, iTween.Hash("scale", Vector3.one, "time", 1f + available.Count * 0.0375f, "easetype", iTween.EaseType.easeOutElastic, "onstart", "SpawnNext", "onstarttarget", gameObject));
			return;
		}
		introStep = 0;
		introPercents = new float[4];
		for (int i = 0; i < 4; i++)
		{
			// A fresh copy of i for each pass, so each callback writes its own slot instead of all
			// of them sharing the loop variable.
			int index = i;
			iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.75f, "delay", i * tweenSpeed, "easetype", iTween.EaseType.easeOutBounce, "onupdate", new System.Action<object>(delegate (object newVal) { introPercents[index] = (float)newVal; })));
		}
	}

	// One tile pops in at its cell, then the next.
	void SpawnNext()
	{
		// Ends the chain once every tile is out; until then, the Invoke below calls this again
		// every 0.0375 s.
		if (available.Count == 0) return;
		Tile t = available[0];
		available.RemoveAt(0);
		// A tile without a sprite uses up its turn but pops nothing.
		if (t.sprite)
		{
			// Each tile gets its own parent at its cell, so it scales around its own centre.
			GameObject par = new GameObject("TParent_" + spawnidx++);
			par.transform.position = t.pos;
			t.getGameObject().active = true;
			t.getTransform().parent = par.transform;
			par.transform.localScale = Vector3.zero;
			iTween.ScaleTo(par, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeOutElastic));
		}
		Invoke("SpawnNext", 0.0375f);
	}

	int Index(int x, int y)
	{
		// Row by row: on a 6-wide board, cell (2, 3) is 2 + 3 * 6 = 20.
		return x + y * size.x;
	}

	public static Idx2 I(int x, int y)
	{
		return new Idx2(x, y);
	}

	public Tile GetTileFromRef(int x, int y)
	{
		// Cells outside the board, or a board not yet built, give null; the U versions skip these
		// checks.
		if (tiles == null || x < 0 || y < 0 || x >= size.x || y >= size.y) return null;
		return UGetTileFromRef(ref x, ref y);
	}

	public Tile GetTileFromRef(Idx2 r)
	{
		// An Idx2 that tests false gives null.
		return r ? GetTileFromRef(r.x, r.y) : null;
	}

	public Tile UGetTileFromRef(ref int x, ref int y)
	{
		// Goes through refs instead of using Index(x, y) directly, so changing refs changes which
		// tile a cell gives.
		Idx2 r = refs[x, y];
		return tiles[Index(r.x, r.y)];
	}

	public Tile UGetTileFromRef(Idx2 r)
	{
		int x = r.x, y = r.y;
		return UGetTileFromRef(ref x, ref y);
	}

	public static Vector3 SetZ(Vector3 v, float z)
	{
		return new Vector3(v.x, v.y, z);
	}

	public static bool IsSpriteId(Quad q, int id)
	{
		// Null and inactive quads never match.
		return q != null && q.id == id && q.Active();
	}

	public static bool IsSpriteRotation(Quad q, int z)
	{
		// Only curve quads (id 1) have a rotation to compare.
		return IsSpriteId(q, 1) && q.z == z;
	}

	public void LoadScene(string name)
	{
		Load.Scene(name);
	}
}
