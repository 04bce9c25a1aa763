/*
 * Runs the home screen. Start builds a tilted decorative tile with sprites in its corners, and
 * iTween then drops in the logo and slides in the menu widgets, all drawn by immediate-mode OnGUI.
 * OnGUI shows either the main menu (list < 0) or a scrollable level list: list 0 uses Level.list
 * and list 1 uses Level.puzzles. Update handles the back key, orientation changes and
 * drag-and-fling scrolling. One popup at a time is chosen by unlockDialog and opened by Popup.
 * HidePopup closes it, with the tweened percent scaling it and UnsetUnlockDialog clearing it once
 * the tween completes.
 */
using UnityEngine;

public class Home : MonoBehaviour {
	/// <summary>
	/// Values 0 to 15 index textures. HELP, QUIT, BUYDX and BUYSKIP are popup ids near
	/// int.MaxValue, so they sit above any level index, and the check unlockDialog &gt;= QUIT
	/// matches exactly these four.
	/// </summary>
	public const int SELH = 0;
	public const int SELL = 1;
	public const int SELR = 2;
	public const int CLOSE = 3;
	public const int CREDITS = 4;
	public const int DELUXE = 5;
	public const int LOCK = 6;
	public const int STAR_ON = 7;
	public const int STAR_OFF = 8;
	public const int SKIP = 9;
	public const int SOUND_ON = 10;
	public const int SOUND_OFF = 11;
	public const int NEXT = 12;
	public const int STARSMALL = 13;
	public const int SKIPNSTARS = 14;
	public const int TROPHY = 15;
	public const int HELP = int.MaxValue;
	public const int BUYSKIP = int.MaxValue - 3;
	public const int BUYDX = int.MaxValue - 2;
	public const int QUIT = int.MaxValue - 4;

	/// <summary>
	/// Besides the icon slots, list mode tiles textures[0] as the top divider and textures[1] and
	/// textures[2] as the left and right borders.
	/// </summary>
	public Texture2D[] textures;

	public tk2dSprite tilePrefab;
	public tk2dSprite eyePrefab;

	tk2dSprite tile;
	/// <summary>
	/// The tile's four corner sprites, parented to tile; quads[1, 0] gets a curve sprite with its
	/// child hidden, while the other three can get eye and iris sprites.
	/// </summary>
	tk2dSprite[,] quads;

	GUIStyle[] buttons;
	GUIStyle center;
	GUIStyle logo;
	GUIStyle shadow;
	GUIStyle lsel;

	/// <summary>
	/// Offset that centres a square of side area on the longer screen axis.
	/// </summary>
	Vector2 trim;
	/// <summary>
	/// Slide-in progress of five menu widgets, from 0 (hidden) to 1 (in place): level buttons,
	/// puzzle button, glossary button, left group with deluxe button, and right skip and star
	/// panel.
	/// </summary>
	float[] percents;
	float area;
	/// <summary>
	/// List offset in pixels, 0 at the top and negative further down; Update pulls it back into the
	/// range [max, 0].
	/// </summary>
	float scroll;
	float lastTouch;
	/// <summary>
	/// Per-frame drag distance, reused as fling velocity; while it is nonzero, taps on list rows
	/// are ignored.
	/// </summary>
	float deltaTouch;
	/// <summary>
	/// logoPercent runs from 1 (off screen) to 0 (landed); max is the lowest allowed scroll value.
	/// </summary>
	float logoPercent = 1f, max;
	float selHeight;
	/// <summary>
	/// percent is the popup's scale and fade, from 0 to 1.
	/// </summary>
	float percent, HOLD;
	float unlockPercent;

	int longSide, shortSide;
	/// <summary>
	/// -1 means no popup and no list. selected holds either the tapped row or a negative button id
	/// (-2 left, -3 right, -4 close) that greys that button while the popup closes. skipreq is the
	/// number of skips in question.
	/// </summary>
	int unlockDialog = -1, showCount, list = -1, selected = -1, skipreq;

	bool portrait;

	void Start() {
		// Shared images load only when Image.popup is still unset, so later visits to this scene
		// reuse them.
		if(!Image.popup) {
			Image.pixel = Resources.Load("pixel") as Texture2D;
			Image.popup = Resources.Load("popup") as Texture2D;
			Image.home = Resources.Load("Home") as Texture2D;
			Image.arrow = Resources.Load("Arrow") as Texture2D;
		}
		if(!Player.loaded) Player.Load();

		percents = new float[5];
		// Starts the intro chain: the logo follows after 0.1 s, and AnimateInLogo schedules the
		// buttons.
		Invoke("AnimateInLogo", 0.1f);

		portrait = Screen.height > Screen.width;
		longSide = portrait ? Screen.height : Screen.width;
		shortSide = portrait ? Screen.width : Screen.height;
		// Sizes scale against a 1024-pixel long side; for example, a 2048-wide landscape screen
		// gives a ratio of 2.
		AutoResize.ratio = longSide / 1024f;

		Physics.gravity = new Vector3(0f, -1250 * AutoResize.ratio, 0f);

		area = shortSide;
		// For example, 1280x720 landscape gives area 720 and trim (280, 0), a centred 720-pixel
		// square.
		trim = new Vector2(portrait ? 0 : ((longSide - shortSide) / 2), portrait ? ((longSide - shortSide) / 2) : 0);
		selHeight = area * 0.2f;
		// This is the number of rows that fit in 90% of the height, plus two for rows that are
		// partly visible. For example, in 720x1280 portrait, selHeight is 144, 1152 / 144 = 8, and
		// showCount is 10.
		showCount = Mathf.RoundToInt(Screen.height * 0.9f / selHeight) + 2;

		center = new GUIStyle();
		center.alignment = TextAnchor.MiddleCenter;

		Tile.size = shortSide * 0.325f;
		tilePrefab.scale = eyePrefab.transform.localScale = new Vector3(Tile.size, Tile.size, 1);
		// For any nonzero size this works out to 1/30.
		Pupil.range = Tile.size / 30f / Tile.size;

		// The tile spawns below the screen; AnimateInLogo's tween lifts it into place.
		tile = ((GameObject)Instantiate(tilePrefab.gameObject, new Vector3(trim.x + area * 0.3f, -Tile.size * 1.5f, 0), Quaternion.identity)).GetComponent<tk2dSprite>();
		// With no stars, type stays 0 and the prefab sprite is kept. Otherwise type is 0 to 9, and
		// only nonzero types replace the sprite.
		int type = Player.stars == 0 ? 0 : Random.Range(0, 10);
		if(type != 0) tile.spriteId = 16 + type;

		quads = new tk2dSprite[2, 2];
		for(int i = 0; i < 2; i++) for(int ii = 0; ii < 2; ii++) {
			// 0.5 * (i * size - size / 2) gives -size/4 for index 0 and +size/4 for index 1, so
			// the four sprites sit in the tile's quarters, slightly in front at z -0.1.
			quads[i, ii] = ((GameObject)Instantiate(eyePrefab.gameObject, new Vector3(tile.transform.position.x + (0.5f * ((i * Tile.size) - (Tile.size / 2))), tile.transform.position.y + (0.5f * ((ii * Tile.size) - (Tile.size / 2))), -0.1f), Quaternion.identity)).GetComponent<tk2dSprite>();
			quads[i, ii].transform.parent = tile.transform;
		}

		// Types eye and iris sprites for three corners, skipping [1, 0]. Type 6 hides the iris and
		// mirrors the right-hand eye; type 4 mirrors only the right-hand iris.
		if(type != 0) for(int i = 0; i < 2; i++) for(int ii = 0; ii < 2; ii++) {
			if(i == 1 && ii == 0) continue;
			quads[i, ii].spriteId = GetEyeId(ref type);
			if(type == 6) {
				quads[i, ii].transform.GetChild(0).gameObject.active = false;
				if(i > 0) quads[i, ii].FlipX();
			} else {
				quads[i, ii].transform.GetChild(0).GetComponent<tk2dSprite>().spriteId = GetIrisId(ref type);
				if(type == 4 && i > 0) quads[i, ii].transform.GetChild(0).GetComponent<tk2dSprite>().FlipX();
			}
		}

		// For types other than 1, 3, 4 and 6 (type 0 included), the curve is turned a further 180
		// degrees and pulled 25% toward the tile centre.
		quads[1, 0].spriteId = Quad.RandomCurve(0, type);
		if(!Ext.In(type, 1, 3, 4, 6)) {
			quads[1, 0].transform.rotation = Quaternion.Euler(0, 0, Tile.ROTATIONS[1, 0] + 180);
			quads[1, 0].transform.localPosition *= 0.75f;
		} else quads[1, 0].transform.rotation = Quaternion.Euler(0, 0, Tile.ROTATIONS[1, 0]);
		quads[1, 0].transform.GetChild(0).gameObject.active = false;

		tile.transform.rotation = Quaternion.Euler(0, 0, 20);
	}
	void Update() {
		if(Input.GetMouseButtonDown(1) && AGSClient.IsServiceReady()) AGSAchievementsClient.ShowAchievementsOverlay();
		// For that tile sprite, about one frame in six re-rolls quads[1, 0]. From sprite 35 there
		// is a 1 in 10 chance of changing to a random curve; otherwise there is a 1 in 12 chance
		// of going to 35, else a new random curve.
		if(tile.spriteId == 25 && Random.Range(0, 6) == 0) {
			tk2dSprite quad = quads[1, 0];
			if(quad.spriteId == 35) {
				if(Random.Range(0, 10) == 0) quad.spriteId = 69 + Random.Range(0, Quad.ROBO_NUM_CURVES);
			} else if(Random.Range(0, 12) == 0) quad.spriteId = 35;
			else quad.spriteId = 69 + Random.Range(0, Quad.ROBO_NUM_CURVES);
		}
		// The back key closes an open popup first (the help popup highlights its close button);
		// otherwise it leaves the list; otherwise it opens the quit popup.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(unlockDialog >= 0) HidePopup(unlockDialog == HELP ? -4 : -3);
			else if(list >= 0) {
				list = -1;
				// Reactivating the tile recursively also re-enables quads[1, 0]'s child, so it is
				// hidden again.
				tile.gameObject.SetActiveRecursively(true);
				quads[1, 0].transform.GetChild(0).gameObject.active = false;
			} else if(unlockDialog == QUIT) HidePopup(-3);
			else Popup(QUIT);
		}
		// On rotation, layout values are rebuilt from the live screen size; selHeight is kept from
		// Start.
		if((Screen.height > Screen.width) != portrait) {
			portrait = !portrait;
			area = portrait ? Screen.width : Screen.height;
			trim = new Vector2(portrait ? 0 : ((Screen.width - Screen.height) / 2f), portrait ? ((Screen.height - Screen.width) / 2f) : 0);
			showCount = Mathf.RoundToInt(Screen.height * 0.9f / selHeight) + 2;

			// The lower scroll bound is recomputed for the new showCount. For example, 30 levels,
			// showCount 10 and area 720 give -144 * 23 = -3312.
			if(list == 0) max = -area * 0.2f * (Level.list.Length - showCount + 3);
			else if(list == 1) max = -area * 0.2f * (Level.puzzles.Length - showCount + 3);
			// Uses logoPercent, so a rotation during the drop keeps the tile on the same path as
			// the tween.
			tile.transform.position = new Vector3(trim.x + area * 0.3f, trim.y + (area * 0.65f) + ((trim.y + (area * 0.65f)) * logoPercent), 0);
		}
		if(list >= 0 && unlockDialog < 0) {
			if(Input.GetMouseButtonDown(0)) lastTouch = Input.mousePosition.y;
			if(Input.GetMouseButton(0)) {
				float newTouch = Input.mousePosition.y;
				deltaTouch = newTouch - lastTouch;
				lastTouch = newTouch;
				scroll -= deltaTouch;
			} else if(Mathf.Abs(deltaTouch) > 0.1f) scroll -= (deltaTouch *= 0.9f);
			// Rubber band at the top: overscroll shrinks by 30% each frame, is capped at area *
			// 0.1, and snaps to 0 below 0.05. The fling speed is quartered so it cannot keep
			// pushing past the edge.
			if(scroll > 0) { deltaTouch /= 4f; scroll = Mathf.Min(scroll * 0.7f, area * 0.1f); if(scroll < 0.05f) scroll = 0f; }
			// Mirror of the top case at the bottom bound max.
			if(scroll < max) { deltaTouch /= 4f; scroll = max + Mathf.Max((scroll - max) * 0.7f, -area * 0.1f); if(scroll > max - 0.05f) scroll = max; }
		}
	}
	void OnGUI() {
		if(list < 0) {
			// The deluxe button appears only after the first star is earned and while deluxe is
			// not owned, and it grows from its bottom-right pivot as percents[3] rises.
			if(Player.stars > 0 && percents[3] > 0f && !Player.deluxe) {
				GUIUtility.ScaleAroundPivot(new Vector2(percents[3], percents[3]), new Vector2(Screen.width - area * 0.1f, Screen.height - area * 0.10f));
				// While a modal id is set, each widget is drawn as an inert Box that looks like
				// the button. The Amazon store buys directly; other stores first ask through the
				// BUYDX popup.
				if(unlockDialog >= QUIT) GUI.Box(new Rect(Screen.width - area * 0.2f, Screen.height - area * 0.2f, area * 0.2f, area * 0.2f), textures[DELUXE], center);
				else if(GUI.Button(new Rect(Screen.width - area * 0.2f, Screen.height - area * 0.2f, area * 0.2f, area * 0.2f), textures[DELUXE], center)) if(Store.IsAmazon()) Store.BuyDeluxe(); else Popup(BUYDX);
				GUI.matrix = Matrix4x4.identity;
			}

			// The group's x is -width * (1 - percents[3]), so it slides in from the left edge.
			GUI.BeginGroup(new Rect(-area * 0.45f * (1f - percents[3]), 0, area * 0.45f, area * 0.15f));
			if(unlockDialog >= QUIT) GUI.Box(new Rect(area * 0.01f, area * 0.01f, area * 0.13f, area * 0.13f), textures[Play.mute ? SOUND_OFF : SOUND_ON], center);
			else if(GUI.Button(new Rect(area * 0.01f, area * 0.01f, area * 0.13f, area * 0.13f), textures[Play.mute ? SOUND_OFF : SOUND_ON], center)) Music.ToggleMute();
			if(unlockDialog >= QUIT) GUI.Box(new Rect(area * 0.16f, area * 0.01f, area * 0.13f, area * 0.13f), textures[CREDITS], center);
			else if(GUI.Button(new Rect(area * 0.16f, area * 0.01f, area * 0.13f, area * 0.13f), textures[CREDITS], center)) Popup(HELP);
			if(AGSClient.IsServiceReady()) {
				if(unlockDialog >= QUIT) GUI.Box(new Rect(area * 0.31f, area * 0.01f, area * 0.13f, area * 0.13f), textures[TROPHY], center);
				else if(GUI.Button(new Rect(area * 0.31f, area * 0.01f, area * 0.13f, area * 0.13f), textures[TROPHY], center)) AGSAchievementsClient.ShowAchievementsOverlay();
			}
			GUI.EndGroup();

			// This panel slides in from the right as percents[4] reaches 1.
			GUI.BeginGroup(new Rect(Screen.width - area * 0.45f + (area * 0.45f) * (1f - percents[4]), 0, area, area * 0.45f));
			if(unlockDialog >= QUIT) GUI.Box(new Rect(area * 0.015f, area * 0.01f, area * 0.15f, area * 0.15f), textures[NEXT], center);
			else if(GUI.Button(new Rect(area * 0.015f, area * 0.01f, area * 0.15f, area * 0.15f), textures[NEXT], center)) Store.BuySkips();
			GUI.Box(new Rect(area * 0.08f, -area * 0.0125f, area * 0.09f, area * 0.09f), textures[SKIP], center);
			GUI.Box(new Rect(area * 0.08f, -area * 0.0075f, area * 0.09f, area * 0.09f), Player.skips.ToString(), Fonts.desStyWhi);
			GUIUtility.ScaleAroundPivot(new Vector2(0.8f, 0.8f), new Vector2(area * 0.225f, area * 0.075f));
			GUI.Box(new Rect(area * 0.15f, area * 0.02f, area * 0.3f, area * 0.11f), new GUIContent(Player.stars.ToString(), textures[STARSMALL]), Fonts.titSty);
			GUI.matrix = Matrix4x4.identity;
			// The backing image's width works out to area * 0.45 * percents[4].
			GUI.DrawTexture(new Rect(0, 0, area * 0.45f + area * (percents[4] - 1f) * 0.45f, area * 0.45f), textures[SKIPNSTARS], ScaleMode.StretchToFill);
			GUI.EndGroup();

			// Drawn only on repaint events and only while the drop is running. As logoPercent
			// falls to 0, both shadows shrink toward their final size and fade in.
			if(logoPercent < 1f && Event.current.type.Equals(EventType.Repaint)) {
				GUI.Box(new Rect(trim.x + area * 0.42f, trim.y + (area * 0.1f - ((area * 0.5f + trim.y) * logoPercent)), area * 0.45f, area * 0.45f), string.Empty, logo);

				GUI.color = new Color(1f, 1f, 1f, 1f - logoPercent);
				GUI.Box(new Rect(trim.x + area * 0.4f - area * 0.25f * logoPercent, trim.y + area * 0.55f - area * 0.0625f * logoPercent, area * 0.5f + area * 0.5f * logoPercent, area * 0.125f + area * 0.1875f * logoPercent), string.Empty, shadow);
				GUI.Box(new Rect(trim.x + area * 0.25f - tile.scale.x / 2f - area * 0.25f * logoPercent, trim.y + area * 0.55f - area * 0.0625f * logoPercent, area * 0.5f + area * 0.75f * logoPercent, area * 0.125f + area * 0.1875f * logoPercent), string.Empty, shadow);
				GUI.color = Color.white;
			}

			if(list >= 0 && !portrait) {
				float fromLeft = trim.x / area;
				GUI.color = (Color)new Color32(243, 243, 243, 255);
				GUI.DrawTexture(new Rect(trim.x * (1f - fromLeft), 0, area + trim.x * fromLeft * 2f, Screen.height * 0.15f), Image.pixel, ScaleMode.StretchToFill);
			}
			GUI.color = Color.white;

			// Vertical anchor for the menu buttons: 45% of screen height in portrait and 30% in
			// landscape, minus half the trim.
			float height = Screen.height * (portrait ? 0.45f : 0.3f) - trim.y / 2f;
			float otherShadow = height + (area * 0.03f);
			// The four level buttons sit side by side, each area * 0.15 square, and all four act
			// alike. With no progress, a tap starts the first level; otherwise it opens the level
			// list.
			if(percents[0] > 0f) {
				Rect next = new Rect(trim.x + area * 0.2f, Screen.height - otherShadow * percents[0], Mathf.Round(area * 0.6f / 4f), Mathf.Round(area * 0.6f / 4f));
				for(int i = 0; i < 4; i++) {
					if(unlockDialog >= QUIT) GUI.Box(next, string.Empty, buttons[i]);
					else if(GUI.Button(next, string.Empty, buttons[i])) {
						if(Player.max[0] == 0) {
							Level.idx = 0;
							Level.game = 0;
							AnimateAwayButton(0, "ToMain");
							// AnimateAwayButton has just locked input by setting QUIT; returning
							// skips the rest of this GUI pass.
							return;
						} else {
							if(lsel == null) (lsel = new GUIStyle()).normal.background = Resources.Load("Home/LSel") as Texture2D;
							tile.gameObject.SetActiveRecursively(false);
							max = -area * 0.2f * (Level.list.Length - showCount + 3);
							// This puts the current level in the second row. For example, idx 5
							// with selHeight 144 gives scroll -576, and row 5 is drawn at 5 * 144
							// - 576 = 144.
							scroll = -area * 0.2f * (Level.idx - 1);
							list = 0;
						}
					}
					next.x += next.width;
				}
			}
			if(percents[1] > 0f) {
				Rect puzzleButton = new Rect(trim.x + area * 0.75f, Screen.height - height * percents[1], Mathf.Round(area * 0.25f), Mathf.Round(area * 0.085f));

				// Both small buttons draw a sub-rectangle of the shared popup texture and overlay
				// an invisible button on it.
				GUI.DrawTextureWithTexCoords(puzzleButton, Image.popup, new Rect(0.5f, 0.17f, 0.5f, 0.17f));
				if(unlockDialog < QUIT && GUI.Button(puzzleButton, string.Empty, GUIStyle.none)) {
					if(lsel == null) (lsel = new GUIStyle()).normal.background = Resources.Load("Home/LSel") as Texture2D;
					tile.gameObject.SetActiveRecursively(false);
					max = -area * 0.2f * (Level.puzzles.Length - showCount + 3);
					scroll = -area * 0.2f * (Level.puzzleidx - 1);
					list = 1;
				}
			}
			if(percents[2] > 0f) {
				Rect glossaryButton = new Rect(trim.x, Screen.height - height * percents[2], Mathf.Round(area * 0.25f), Mathf.Round(area * 0.085f));

				GUI.DrawTextureWithTexCoords(glossaryButton, Image.popup, new Rect(0.5f, 0, 0.5f, 0.17f));
				if(unlockDialog < QUIT && GUI.Button(glossaryButton, string.Empty, GUIStyle.none)) AnimateAwayButton(2, "ToGlossary");
				glossaryButton.x += glossaryButton.width;
			}
		} else {
			GUI.BeginGroup(new Rect(trim.x - area * 0.0325f, Screen.height * 0.1f, area * 1.065f, Screen.height * 0.015f));
			int amount = (Screen.width / textures[0].width);
			// When dpi is not 260, twice as many, narrower tiles are drawn; the loop's <= adds one
			// extra tile to cover the remainder.
			if(Screen.dpi != 260) amount *= 2;
			float width = (area * 1.065f) / amount;
			for(int i = 0; i <= amount; i++) GUI.DrawTexture(new Rect(i * width, 0, width, Screen.height * 0.015f), textures[0]);
			GUI.EndGroup();
			if(!portrait) {
				amount = Screen.height / textures[1].height;
				if(Screen.dpi != 260) amount *= 2;
				float height = Screen.height / amount;
				for(int i = 0; i <= amount; i++) {
					GUI.DrawTexture(new Rect(trim.x - area * 0.05f, height * i, area * 0.05f, height), textures[1]);
					GUI.DrawTexture(new Rect(trim.x + area, height * i, area * 0.05f, height), textures[2]);
				}
			}
			GUI.Label(new Rect(trim.x, Screen.height * 0.01f, area, Screen.height * 0.1f), "Select a Level", Fonts.titSty);

			float shift = portrait ? 0 : -0.05f;
			if(GUI.Button(new Rect(trim.x + area * (0.02f + shift), area * 0.01f, area * 0.15f, area * 0.15f), textures[NEXT], center)) Store.BuySkips();
			GUI.Box(new Rect(trim.x + area * (0.085f + shift), -area * 0.0125f, area * 0.09f, area * 0.09f), textures[SKIP], center);
			GUI.Box(new Rect(trim.x + area * (0.085f + shift), -area * 0.0075f, area * 0.09f, area * 0.09f), Player.skips.ToString(), Fonts.desStyWhi);

			// Closing the list restores the tile. For tile sprite 22 it also hides the children of
			// the three eye corners, then clears both list and popup.
			if(GUI.Button(new Rect(trim.x + area * (portrait ? 0.87f : 0.92f), area * (portrait ? 0.025f : 0.005f), area * 0.1f, area * 0.1f), textures[CLOSE], center)) {
				tile.gameObject.SetActiveRecursively(true);
				quads[1, 0].transform.GetChild(0).gameObject.active = false;
				if(tile.spriteId == 22) for(int i = 0; i < 2; i++) for(int ii = 0; ii < 2; ii++) {
					if(i == 1 && ii == 0) continue;
					quads[i, ii].transform.GetChild(0).gameObject.active = false;
				}
				unlockDialog = list = -1;
			} else {
				GUI.color = (Color)new Color32(100, 100, 100, 255);
				// The scrollbar thumb length is inversely proportional to -max, so longer lists
				// get shorter thumbs. Overscroll shrinks it, but never below 5 pixels, and scroll
				// / max places it along the track.
				float shadow = Screen.height * 0.85f / max * -400f;
				if(scroll < max) shadow = Mathf.Max(shadow - (max - scroll) / 2, 5);
				else if(scroll > 0) shadow = Mathf.Max(shadow - scroll / 2, 5);
				GUI.DrawTexture(new Rect(trim.x + area * (portrait ? 0.975f : 1.01f), Screen.height * 0.15f + shadow / 10f + scroll / max * (Screen.height * 0.8f - shadow * 1.2f), area * 0.02f, shadow), Image.pixel);
				GUI.color = Color.white;

				Level[] lvlList = list == 0 ? Level.list : Level.puzzles;
				GUI.BeginGroup(new Rect(trim.x, Screen.height * 0.125f, area, Screen.height * 0.875f));
				// Only rows near the view are laid out. For example, scroll -576 with selHeight
				// 144 gives start 4 and stop min(14, length) when showCount is 10.
				int start = Mathf.Max((int)(-scroll / selHeight), 0), stop = Mathf.Min(start + showCount, lvlList.Length);
				for(int i = start; i < stop; i++) {
					GUI.BeginGroup(new Rect(0, i * selHeight + scroll, area, selHeight));

					// The first 15 rows (TROPHY used as a count) are free and later rows need
					// deluxe; a row is also locked past the player's progress in its list.
					bool unlocked = (Player.deluxe || i < TROPHY) && !(i > Player.max[list]);
					// Yellow marks the tapped row, and locked rows are grey. Unlocked rows past
					// Player.max[0] - skipreq, the ones skips have just opened, brighten from grey
					// as unlockPercent goes to 1.
					GUI.color = i == selected ? new Color32(255, 234, 4, 255) : unlocked ? (Player.max[0] - i - skipreq < 0 ? new Color32((byte)(127f + 128f * unlockPercent), (byte)(127f + 128f * unlockPercent), (byte)(127f + 128f * unlockPercent), 255) : new Color32(255, 255, 255, 255)) : new Color32(127, 127, 127, 255);
					if(unlockDialog >= 0) GUI.Box(new Rect(0, 0, area * 0.975f, selHeight), string.Empty, lsel);
					else if(GUI.Button(new Rect(0, 0, area * 0.975f, selHeight), string.Empty, lsel) && deltaTouch == 0f) {
						if(unlocked) {
							Level.game = list;
							selected = i;
							if(list == 1) Level.puzzleidx = i;
							else Level.idx = i;
							Tutorial.fromHome = false;
							if(Tutorial.Exists()) Load.Scene(Tutorial.FindAppropriate());
							else Load.Scene("Main");
						} else if(list == 0) {
							unlockPercent = 1f;
							skipreq = i - Player.max[0];
							percent = 0f;
							Popup(i);
							// Popup has already opened the skip dialog; this line may swap it for
							// a deluxe or skip-purchase prompt. The Amazon purchase stops every
							// tween and closes at once, and the skip prompt keeps only the
							// shortfall in skipreq.
							if(!Player.deluxe && unlockDialog >= TROPHY) { if(Store.IsAmazon()) { Store.BuyDeluxe(); iTween.Stop(); unlockDialog = -1; } else unlockDialog = BUYDX; }
							else if(Player.skips < skipreq) {
								unlockDialog = BUYSKIP;
								skipreq -= Player.skips;
							}
						}
					}

					Level value = lvlList[i];
					float divSize = (longSide / 1024f) * 14f, divHalf = (longSide / 1024f) * 7f;
					// Row contents are painted only on repaint events, so only the button above
					// receives input events.
					if(Event.current.type.Equals(EventType.Repaint)) {
						if(unlocked) {
							// Reveal animation for newly skipped rows: the number drops in, the
							// lock slides down out of its clipped group, and empty stars drop in.
							if(unlockPercent > 0f && unlockPercent < 1f && Player.max[0] - i - skipreq < 0) {
								GUI.Label(new Rect(0, -selHeight + ((selHeight * 1.125f) * unlockPercent), area * 0.3f, selHeight * 0.55f), string.Empty + (i + 1), Fonts.titSty);
								GUI.BeginGroup(new Rect(0, 0, area * 0.3f, selHeight * 0.85f));
								GUI.DrawTexture(new Rect(0, selHeight * 0.2f + (selHeight * unlockPercent), area * 0.3f, selHeight * 0.6f), textures[LOCK], ScaleMode.ScaleToFit);
								GUI.EndGroup();
								if(list == 0 && i < 2) GUI.DrawTexture(new Rect(area * 0.05f + area * 0.3f * 0.2f, -selHeight + selHeight * 1.45f * unlockPercent, area * 0.3f * 0.2f, selHeight * 0.5f), textures[STAR_OFF], ScaleMode.ScaleToFit);
								else for(int ii = 0; ii < 3; ii++) GUI.DrawTexture(new Rect(area * 0.05f + area * 0.3f * 0.2f * ii, -selHeight + selHeight * 1.45f * unlockPercent, area * 0.3f * 0.2f, selHeight * 0.5f), textures[STAR_OFF], ScaleMode.ScaleToFit);
							} else {
								GUI.Label(new Rect(0, selHeight * 0.125f, area * 0.3f, selHeight * 0.55f), string.Empty + (i + 1), Fonts.titSty);
								// Puzzle scores are stored after all main-level scores in
								// Player.scores.
								int starCount = Player.scores[list == 0 ? i : Level.list.Length + i];
								if(list == 0 && i < 2) GUI.DrawTexture(new Rect(area * 0.05f + area * 0.3f * 0.2f, selHeight * 0.45f, area * 0.3f * 0.2f, selHeight * 0.5f), textures[starCount > 0 ? STAR_ON : STAR_OFF], ScaleMode.ScaleToFit);
								else {
									// Any nonzero score lights the first star; bits 2 and 4 light
									// the second and third. The first two main levels show a
									// single star instead.
									bool[] stars = starCount > 0 ? new bool[] { true, (starCount & 2) > 0, (starCount & 4) > 0 } : new bool[3];
									for(int ii = 0; ii < 3; ii++) GUI.DrawTexture(new Rect(area * 0.05f + area * 0.3f * 0.2f * ii, selHeight * 0.45f, area * 0.3f * 0.2f, selHeight * 0.5f), textures[stars[ii] ? STAR_ON : STAR_OFF], ScaleMode.ScaleToFit);
								}
							}
						} else
							GUI.DrawTexture(new Rect(0, selHeight * 0.2f, area * 0.3f, selHeight * 0.6f), textures[LOCK], ScaleMode.ScaleToFit);
						// The preview is 14 pixels per level-size unit at a 1024-pixel long side,
						// centred at area * 0.32.
						GUI.DrawTexture(new Rect(area * 0.32f - divHalf * value.size.x, selHeight * 0.49f - divHalf * value.size.y, divSize * value.size.x, divSize * value.size.y), value.previewTex, ScaleMode.StretchToFill);
						GUI.color = Color.white;
						// Locked puzzles show how many more stars are needed: the unlock threshold
						// minus current stars.
						if(list == 1 && i > Player.max[1]) GUI.Label(new Rect(area * 0.45f, selHeight * 0.3f, area * 0.45f, selHeight * 0.4f), new GUIContent(Level.puzzleUnlocks[i] - Player.stars + " to go", textures[STAR_ON]), Fonts.desStyLef);
						else GUI.Label(new Rect(area * 0.45f, selHeight * 0.025f, area * 0.45f, selHeight * 0.95f), value.note, Fonts.desStyLef);
					}

					GUI.EndGroup();
				}
				GUI.EndGroup();
			}
		}
		// The popup dims the screen up to 50% black and scales its area-sized square about the
		// screen centre by percent.
		if(unlockDialog >= 0 && percent > 0f) {
			GUI.color = new Color(0f, 0f, 0f, percent / 2f);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Image.pixel, ScaleMode.StretchToFill);
			GUI.color = Color.white;

			GUIUtility.ScaleAroundPivot(new Vector2(percent, percent), new Vector2(Screen.width / 2f, Screen.height / 2f));
			GUI.BeginGroup(new Rect(trim.x, trim.y, area, area));
			GUI.DrawTextureWithTexCoords(new Rect(0, area * 0.175f, area, area * 0.65f), Image.popup, new Rect(0f, 0.35f, 1f, 0.65f));
			// Any id that is not one of the four named ones is a level index, which means the skip
			// dialog.
			GUI.Label(new Rect(area * 0.05f, area * 0.15f, area * 0.9f, area * 0.3f), unlockDialog == HELP ? "You Tapped on ?" : unlockDialog == QUIT ? "Exit Game?" : unlockDialog == BUYDX ? "Unlock Deluxe?" : unlockDialog == BUYSKIP ? "Buy Skips?" : "Skip a Level?", Fonts.titSty);
			GUI.Label(new Rect(area * 0.05f, area * 0.3f, area * 0.9f, area * 0.4f), unlockDialog == HELP ? "Looking for Help?\nWant to know About the game?" : unlockDialog == QUIT ? "Do you want to exit the Game?" : unlockDialog == BUYDX ? "Unlock Deluxe now!\nOpen access to 45 more Levels!\nEarn more Stars!\nEarn more Puzzles!" : unlockDialog == BUYSKIP ? string.Format("You need {0} more skip{1} to play this level.\nWould you like to buy 3 more?", skipreq, skipreq > 1 ? "s" : string.Empty) : skipreq == 1 ? "Would you like to skip a level?" : string.Format("This level requires {0} skips to play\nIs this what you want?", skipreq), Fonts.desStyCen);
			GUI.color = selected == -2 ? Color.gray : Color.white;
			// The left button (no) is labelled Yes, or Help for the help popup, and runs the
			// confirming actions.
			Rect no = new Rect(area * 0.05f, area * 0.625f, area * 0.35f, area * 0.16f);
			GUI.DrawTextureWithTexCoords(no, Image.popup, new Rect(0f, 0f, 0.465f, 0.210f));
			if(GUI.Button(no, string.Empty, GUIStyle.none)) {
				// HidePopup only starts the closing tween; unlockDialog keeps its value until it
				// finishes, so the checks below still see the current dialog.
				HidePopup(-2);
				if(unlockDialog == HELP) {
					Tutorial.fromHome = true;
					Load.Scene("T0");
					return;
				} else if(unlockDialog == QUIT) {
					gameObject.active = false;
					Application.Quit();
					return;
				} else if(unlockDialog == BUYDX) Store.BuyDeluxe();
				else if(unlockDialog == BUYSKIP) {
					Store.BuySkips();
				} else {
					// Confirming a skip advances progress one level per skip, writing score 0 for
					// each. For example, progress 7 with skipreq 2 writes levels 7 and 8, ends at
					// 9, and deducts 2 skips, all saved to PlayerPrefs.
					unlockPercent = 0f;
					// The reveal tween starts after 0.25 s and drives unlockPercent from 0 to 1.
					iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0.25f, "onupdate", new System.Action<object>(delegate (object newVal) { unlockPercent = (float)newVal; })));
					for(int i = 0; i < skipreq; i++) {
						Player.scores[Player.max[0]] = 0;
						PlayerPrefs.SetInt("L" + Player.max[0]++, 0);
					}
					PlayerPrefs.SetInt("SK", Player.skips -= skipreq);
					PlayerPrefs.Save();
				}
			}

			GUI.color = selected == -3 ? Color.gray : Color.white;
			Rect yes = new Rect(area * 0.6f, area * 0.625f, area * 0.35f, area * 0.16f);
			GUI.DrawTextureWithTexCoords(yes, Image.popup, new Rect(0f, 0f, 0.465f, 0.210f));
			// The right button (yes), labelled No or About, closes the popup; for help it opens
			// Credits.
			if(GUI.Button(yes, string.Empty, GUIStyle.none)) {
				HidePopup(-3);
				if(unlockDialog == HELP) {
					selected = -3;
					Load.Scene("Credits");
					return;
				}
			}
			if(unlockDialog == HELP) {
				GUI.color = selected == -4 ? Color.gray : Color.white;
				if(GUI.Button(new Rect(area * 0.875f, area * 0.15f, area * 0.125f, area * 0.125f), textures[CLOSE], center)) {
					HidePopup(-4);
				}
			}

			GUI.Label(no, unlockDialog == HELP ? "Help" : "Yes", Fonts.titSty);
			GUI.Label(yes, unlockDialog == HELP ? "About" : "No", Fonts.titSty);

			GUI.EndGroup();
			// Restores the identity matrix after ScaleAroundPivot so later GUI drawing is
			// unscaled.
			GUI.matrix = Matrix4x4.identity;
		}
	}
	/// <summary>
	/// Opens a dialog: the id is set at once, and percent springs elastically from 0 to 1 through
	/// SetPercent.
	/// </summary>
	void Popup(int dialog) {
		unlockDialog = dialog;
		Play.Spring();
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "onupdate", "SetPercent", "easetype", iTween.EaseType.easeOutElastic));
	}
	/// <summary>
	/// The highlight id goes into selected so the pressed button shows grey. After the 0.25 s
	/// close, UnsetUnlockDialog clears both it and the dialog id.
	/// </summary>
	void HidePopup(int highlight) {
		selected = highlight;
		if(unlockDialog != HELP) Play.FlyIn();
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "onupdate", "SetPercent", "easetype", iTween.EaseType.easeInExpo, "time", 0.25f, "oncomplete", "UnsetUnlockDialog"));
	}
	/// <summary>
	/// Creates the styles OnGUI needs once logoPercent drops below 1.
	/// </summary>
	void AnimateInLogo() {
		(logo = new GUIStyle()).normal.background = Resources.Load("Home/Logo") as Texture2D;
		(shadow = new GUIStyle()).normal.background = Resources.Load("Home/Shadow") as Texture2D;
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 1.25f, "onupdate", new System.Action<object>(delegate (object newVal) {
			// The tile's y is base * (1 + logoPercent), so it bounces down from twice its resting
			// height to the base.
			logoPercent = (float)newVal; tile.transform.position = new Vector3(tile.transform.position.x, (trim.y + (area * 0.65f)) + ((trim.y + (area * 0.65f)) * logoPercent), tile.transform.position.z);
		}), "easetype", iTween.EaseType.easeOutBounce));
		Invoke("AnimateInButtons", 0.5f);
	}
	/// <summary>
	/// Button styles are created here, before percents[0] rises above 0, because OnGUI reads
	/// buttons only after that.
	/// </summary>
	void AnimateInButtons() {
		buttons = new GUIStyle[4];
		for(int i = 0; i < 4; i++) (buttons[i] = new GUIStyle()).normal.background = Resources.Load("Home/Home_" + i) as Texture2D;
		for(int i = 0; i < percents.Length; i++) {
			// Copying i gives each closure its own index; the tweens start 0.2 s apart.
			int ii = i;
			iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "delay", ii / 5f, "onupdate", new System.Action<object>(delegate (object newVal) { percents[ii] = (float)newVal; }), "easetype", iTween.EaseType.easeOutElastic));
		}
	}
	/// <summary>
	/// Sets QUIT to turn menu buttons inert, slides one widget out over 0.5 s, then calls the named
	/// scene method.
	/// </summary>
	void AnimateAwayButton(int idx, string oncomplete) {
		unlockDialog = QUIT;
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.5f, "onupdate", new System.Action<object>(delegate (object newVal) { percents[idx] = (float)newVal; }), "oncomplete", oncomplete, "easetype", iTween.EaseType.easeInExpo));
	}
	void ToGlossary() {
		Load.Scene("Glossary");
	}
	void ToMain() {
		Tutorial.fromHome = false;
		Load.Scene("T0");
	}
	void UnsetUnlockDialog() {
		selected = unlockDialog = -1;
	}
	void SetPercent(float newVal) {
		percent = newVal;
	}
	/// <summary>
	/// Maps tile type to an eye sprite id, with 30 for types not listed.
	/// </summary>
	public static int GetEyeId(ref int type) {
		switch(type) {
			case 3: return 31;
			case 4: return 32;
			case 5: return 33;
			case 6: return 34;
			case 9: return 36;
		}
		return 30;
	}
	/// <summary>
	/// Maps tile type to an iris sprite id, with 37 for types not listed.
	/// </summary>
	public static int GetIrisId(ref int type) {
		switch(type) {
			case 1: return 38;
			case 3: return 39;
			case 4: return 40;
			case 7: return 42;
			case 8: return 43;
			case 9: return 44;
		}
		return 37;
	}
}
