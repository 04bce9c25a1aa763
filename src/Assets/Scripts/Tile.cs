using UnityEngine;

// A cell of the board: its monster (type), the face on its four quads, and what happens to it.
public class Tile
{
	public enum Type { JOKER = 8, ROBOTIK = 9 }

	// The monsters with a sound of their own.
	public const int WORM = 1, COUGH = 3, FANG = 4, ZUB = 6, GLIME = 9;

	public static float size, half, quarter, reach;

	// The rotation of a corner mouth in each quad: [0,0] 0, [1,0] 90, [1,1] 180, [0,1] 270.
	public static readonly int[,] ROTATIONS = new int[2, 2] { { 0, 270 }, { 90, 180 } };

	public static readonly Color32[] COLORS = new Color32[]
	{
		new Color32(80, 170, 230, 255), new Color32(150, 150, 150, 255), new Color32(170, 60, 170, 255), new Color32(120, 200, 80, 255),
		new Color32(60, 110, 40, 255), new Color32(170, 230, 250, 255), new Color32(240, 240, 240, 255), new Color32(250, 140, 200, 255),
		new Color32(255, 255, 255, 255), new Color32(230, 60, 40, 255), new Color32(255, 220, 0, 255), new Color32(230, 60, 40, 255)
	};

	public static readonly Color32[] WILD = new Color32[]
	{
		new Color32(255, 60, 60, 255), new Color32(255, 150, 40, 255), new Color32(255, 230, 40, 255), new Color32(80, 220, 80, 255),
		new Color32(60, 140, 255, 255), new Color32(110, 70, 220, 255), new Color32(200, 90, 230, 255)
	};

	public static Color CURRENT_WILD = Color.white;
	public static int WILD_IDX;

	public static Tile selected;
	public static Idx2 swap;
	public static bool UP, IS_MOVING, IS_ROTATING;
	public static float hold;
	public static int DELTA_ROTATION;
	public static Vector2 holdpos;

	public tk2dSprite sprite;
	public int type, force, timer, z;
	public int eyes, curves, crossed = -1;
	public Vector3 pos;
	public Idx2 idx, refidx;
	public Quad[,] quads;

	public Tile(int x, int y, int type, int force)
	{
		idx = new Idx2(x, y);
		refidx = new Idx2(x, y);
		this.force = force;
		quads = new Quad[2, 2];
		for (int i = 0; i < 2; i++) for (int j = 0; j < 2; j++) quads[i, j] = new Quad(this);
		pos = Main.entity.CellPosition(x, y);
		// Types 12 and up are empty cells and get no sprite, which HasNoTile also reports.
		if (type < 12)
		{
			sprite = ((GameObject)Object.Instantiate(Main.entity.tile.gameObject, pos, Quaternion.identity)).GetComponent<tk2dSprite>();
			sprite.gameObject.name = "Tile_" + x + "_" + y;
		}
		SetType(type, false);
	}

	/// <summary>
	/// Position comes from refidx, not idx.
	/// </summary>
	public int x { get { return refidx.x; } }
	public int y { get { return refidx.y; } }
	public Quad this[int i, int j] { get { return quads[i, j]; } }

	public int getType() { return type; }
	public GameObject getGameObject() { return sprite ? sprite.gameObject : null; }
	public Transform getTransform() { return sprite.transform; }

	public bool HasNoTile() { return type >= 12 || !sprite; }
	public bool Swappable() { return type != 1 && type != 13; }
	public bool Infected() { return type == 3 || type == 4; }

	public static int PickRandom(int[] types)
	{
		return types[Random.Range(0, types.Length)];
	}

	public static implicit operator int(Tile t) { return t.type; }
	/// <summary>
	/// Lets "if (!t)" test a Tile for null.
	/// </summary>
	public static implicit operator bool(Tile t) { return t != null; }

	// A new monster in this cell; 11 is a Boomy too. Boomys count down from 5, Wheezy and Nasty spread.
	public void SetType(int t, bool face)
	{
		Main m = Main.entity;
		// Removed from both lists first, so calling SetType again never adds a tile twice.
		m.bombs.Remove(this);
		m.infection.Remove(this);
		type = t == 11 ? 9 : t;
		if (HasNoTile()) return;
		if (type == 9)
		{
			// Every change to a Boomy restarts its countdown at 5.
			timer = 5;
			m.bombs.Add(this);
		}
		if (Infected()) m.infection.Add(this);
		// Boomy ids run 30 - timer, so timer 5 gives 25 and timer 1 gives 29. Other types use 16 +
		// type, so type 3 gives 19.
		sprite.spriteId = type == 9 ? 21 + type - timer : 16 + type;
		sprite.color = type == 8 ? (Color)WILD[Random.Range(0, WILD.Length)] : Color.white;
		if (face)
		{
			Correct(false);
			AddFace(false);
		}
		else
		{
			SetEyes();
			SetCurves();
		}
	}

	// The faces that forces 5 and up name, quads [0,0] [1,0] [0,1] [1,1]: an eye (E), nothing (N), or a curve at its rotation.
	const int E = -1, N = -2;
	static readonly int[][] FACES = new int[][]
	{
		new int[] { N, 180, E, E },
		new int[] { 270, E, 0, N },
		new int[] { 270, E, 0, E },
		new int[] { E, N, E, E },
		new int[] { 270, 90, 270, N },
		new int[] { 90, E, E, 270 },
		new int[] { E, E, 270, 180 },
		new int[] { 90, E, N, E },
		new int[] { N, E, 90, E },
		new int[] { E, 270, E, 180 },
		new int[] { E, N, 180, E },
		new int[] { E, E, 90, 90 },
		new int[] { E, 180, E, 180 },
		new int[] { N, E, 180, E },
		new int[] { 90, 0, E, E },
		new int[] { E, 90, E, 270 },
		new int[] { 0, E, 180, E },
		new int[] { E, 90, E, 90 },
		new int[] { 0, E, 90, E },
		new int[] { N, 180, N, 180 },
		new int[] { 90, N, E, N },
		new int[] { E, 0, E, 270 },
		new int[] { 180, 270, N, N },
		new int[] { 180, N, E, 90 },
		new int[] { 270, 0, E, E },
		new int[] { 180, E, N, 180 },
		new int[] { E, N, N, 0 },
		new int[] { N, 270, N, 180 }
	};

	// A face: two eyes (now and then one) and one or two curves. From force 5 up the force names the face.
	public void AddFace(bool regen)
	{
		if (HasNoTile()) return;
		if (force >= 5)
		{
			// n % 2 and n / 2 walk [0,0] [1,0] [0,1] [1,1], the order of each FACES row. FACES has
			// 28 rows, so force must be 5 to 32.
			for (int n = 0; n < 4; n++)
			{
				Quad q = quads[n % 2, n / 2];
				int f = FACES[force - 5][n];
				q.id = f == E ? 0 : f == N ? 2 : 1;
				if (f >= 0) q.SetCurveTemp(0, f);
			}
		}
		else
		{
			int[] order = Quad.RandomOrder();
			// One eye in four cases, otherwise two; one or two curves. That is never more than
			// four quads.
			int eyeCount = Random.Range(0, 4) == 0 ? 1 : 2;
			int curveCount = Random.Range(1, 3);
			for (int n = 0; n < 4; n++)
			{
				int i = order[n] % 2, j = order[n] / 2;
				Quad q = quads[i, j];
				if (n < eyeCount) q.id = 0;
				else if (n < eyeCount + curveCount)
				{
					q.id = 1;
					// A random multiple of 90 on the quad's base angle. For [1,1], 180 + 270 gives
					// 90.
					q.SetCurveTemp(0, (ROTATIONS[i, j] + 90 * Random.Range(0, 4)) % 360);
				}
				else q.id = 2;
			}
		}
		SetEyes();
		SetCurves();
	}

	// The tile squared up again; unless its face is kept, the face is gone.
	public void Correct(bool keepFace)
	{
		if (sprite)
		{
			// Snaps to the stored z so any drift left by the tween is squared away.
			getTransform().rotation = Quaternion.Euler(0f, 0f, z);
			getTransform().localScale = Vector3.one;
		}
		if (keepFace) return;
		foreach (Quad q in quads)
		{
			q.id = 2;
			if (q.sprite) q.ActivateRecursively(false);
		}
		eyes = curves = 0;
		crossed = -1;
	}

	// Eyes by the monster: Home's ids; a Boomy's irises heat up as it counts down.
	public void SetEyes()
	{
		eyes = 0;
		// Home takes t by ref, so it may change what the checks below read without changing type.
		int t = type;
		for (int i = 0; i < 2; i++)
		{
			for (int j = 0; j < 2; j++)
			{
				Quad q = quads[i, j];
				if (q.id != 0) continue;
				q.Set(ref i, ref j);
				q.sprite.gameObject.active = true;
				int eyeId = Home.GetEyeId(ref t);
				// A Boomy under 4 shows iris 48 - timer, so 3 gives 45 and 1 gives 47.
				int irisId = t == 6 ? -1 : t == 9 && timer < 4 ? 48 - timer : Home.GetIrisId(ref t);
				q.SetEye(eyeId, irisId, i == 0 ? -1 : t == 6 ? eyeId : t == 4 ? irisId : -1);
				eyes++;
			}
		}
		// Both SetEyes and SetCurves end with Cross, so the later call settles crossed from fresh
		// counts.
		Cross();
	}

	public void SetCurves()
	{
		curves = 0;
		for (int i = 0; i < 2; i++)
		{
			for (int j = 0; j < 2; j++)
			{
				Quad q = quads[i, j];
				if (q.id == 2 && q.sprite) q.ActivateRecursively(false);
				if (q.id != 1) continue;
				q.Set(ref i, ref j);
				q.sprite.gameObject.active = true;
				q.SetCurve();
				curves++;
			}
		}
		Cross();
	}

	// As Game.EverySecond reads a tile: 2 eyes on one diagonal and curves on the other, 1 curves, 0 eyes on a diagonal.
	void Cross()
	{
		bool diagonal = quads[0, 0].id == quads[1, 1].id || quads[1, 0].id == quads[0, 1].id;
		// With a matched diagonal: two curves and two eyes give 2, two curves alone give 1, two
		// eyes alone give 0. Anything else gives -1.
		crossed = !diagonal ? -1 : curves == 2 ? (eyes == 2 ? 2 : 1) : eyes == 2 ? 0 : -1;
	}

	// The selected tile turns a quarter, clockwise unless left: its quads move round and each curve turns.
	public static void Rotate(bool left, bool tap)
	{
		Tile t = selected;
		if (!t || t.HasNoTile()) return;
		// Type 2 only turns while Main.wild is set; otherwise it shakes.
		if (t.type == 2 && !Main.wild)
		{
			Play.Monster(t);
			iTween.ShakeRotation(t.getGameObject(), iTween.Hash("z", 5f, "time", Main.tweenSpeed));
			return;
		}
		int d = left ? 90 : -90;
		Quad[,] q = t.quads;
		// Each quad moves one corner in the turn direction, so its ROTATIONS angle changes by d.
		t.quads = left ? new Quad[2, 2] { { q[0, 1], q[1, 1] }, { q[0, 0], q[1, 0] } } : new Quad[2, 2] { { q[1, 0], q[0, 0] }, { q[1, 1], q[0, 1] } };
		// Adding 360 keeps the result out of the negatives before %, so 0 - 90 gives 270.
		foreach (Quad quad in t.quads) if (quad.id == 1) quad.z = (quad.z + d + 360) % 360;
		t.z = (t.z + d + 360) % 360;
		t.Cross();
		DELTA_ROTATION += left ? 1 : -1;
		IS_ROTATING = true;
		// iTween takes full turns: ±0.25.
		iTween.RotateBy(t.getGameObject(), iTween.Hash("z", d / 360f, "time", Main.tweenSpeed, "easetype", iTween.EaseType.easeOutQuad));
		Game game = Main.entity as Game;
		if (tap && game) game.InvokeScanOnCompleteNoMoves();
	}

	public void Highlight(bool on)
	{
		tk2dSprite selector = Main.entity.selectorinst;
		if (!selector) return;
		selector.gameObject.active = on;
		if (on) selector.transform.position = Main.SetZ(pos, -0.5f);
	}

	// -1 a Smile clears it: a new monster from the level's list, its face comes back through a Regen.
	// 1 a Boomy's blast: a new monster with a new face at once. 0 an empty cell; 2 the skip's burst.
	public Tile Explode(int how)
	{
		Main m = Main.entity;
		if (how == 1)
		{
			m.exploTi++;
			if (type == 3) m.exploWh++;
		}
		else if (how == -1)
		{
			m.types[type]++;
			if (type == 9 && timer == 1) m.closeCalls++;
		}
		// A Boomy at timer 1 that leaves any way but a blast no longer counts as a danger.
		if (how != 1 && type == 9 && timer == 1) m.dangerTi--;
		FlyOff();
		if (how == -1 || how == 1)
		{
			SetType(PickRandom(m.current.during), false);
			if (how == 1) AddFace(false);
			return this;
		}
		Game game = m as Game;
		if (game) game.RemoveTileFromRegens(this);
		// Kept before SetType(12) so the old sprite can shrink and be destroyed. Nulling sprite
		// afterwards keeps HasNoTile true.
		GameObject go = getGameObject();
		SetType(12, false);
		iTween.ScaleTo(go, Vector3.zero, Main.tweenSpeed);
		Object.Destroy(go, Main.tweenSpeed);
		sprite = null;
		if (how == 0) m.blanks++;
		return this;
	}

	// The face leaves: quads that a Smile took away fly off, the others are hidden for a new face.
	void FlyOff()
	{
		foreach (Quad q in quads)
		{
			if (q.sprite && q.sprite.transform.parent != getTransform())
			{
				GameObject group = q.sprite.transform.parent.gameObject;
				// Several quads can share a group, so it is only sent off once.
				if (group.GetComponent<iTween>() == null)
				{
					iTween.MoveTo(group, iTween.Hash("position", group.transform.position + new Vector3(0f, size * 2f, 0f), "time", 0.5f, "easetype", iTween.EaseType.easeInQuad));
					Object.Destroy(group, 0.5f);
				}
				q.sprite = q.iris = null;
			}
			else if (q.sprite) q.ActivateRecursively(false);
			q.id = 2;
		}
		eyes = curves = 0;
		crossed = -1;
	}
}
