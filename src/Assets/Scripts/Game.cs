/*
 * Runs one level of a tile-matching game on top of Main: input picks up, drags, rotates and swaps
 * tiles, ScanSmiles finds smiles across tile edges, Explode clears them and regrowth refills
 * faces, while timers, freeze, party mode, bombs and infection advance. Coroutines tick at fixed
 * intervals to fade regrowth, tint party mode, spawn stars and end the level on time-out or a dead
 * board. OnGUI draws the pause menu, the tweened result panel or the HUD from shared state.
 * MarkVictory saves results; Reset shrinks the board and Shrunken rebuilds it, calling NewLevel
 * first when the level ended.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Game : Main
{
	/// <summary>
	/// Scales the timer curve so that 30 seconds maps to a bar fraction of 1: (6.53465366 * 900 /
	/// 60 + 0.0660066 * 30) * 0.01 = (98.02 + 1.98) * 0.01 = 1. The same curve places tap markers,
	/// pushed stars, the party bar and the ghost bar after a type 6 match.
	/// </summary>
	private const float timerK = 0.01f;
	private const float timerS = 6.6006603f;
	public GameObject empty;
	public GameObject poof;
	public Camera starsCamInst;
	public Texture2D[] TA_goal;
	/// <summary>
	/// Index 0 is restored whenever party or freeze ends, index 1 is set by EnterWild and index 2
	/// while frozen.
	/// </summary>
	public Texture2D[] TA_water;
	/// <summary>
	/// Target textures for starsCamInst, one per orientation; Start sizes each to the screen as
	/// seen in that orientation and GetSizes picks the one in use.
	/// </summary>
	public RenderTexture stars_por;
	public RenderTexture stars_lan;
	/// <summary>
	/// Pending face regrowth batches created by Explode; EveryTenthSecond adds faces to each after
	/// a short wait, fades them in and removes the entry once opaque.
	/// </summary>
	private List<Regen> regens;
	/// <summary>
	/// Star objects the player can tap; spawned by EverySecond in mode 3, spun in Update and
	/// destroyed by Reset. Entries can become destroyed objects and are pruned when a click scans
	/// the list.
	/// </summary>
	private List<Star> tappables;
	private GameObject virus;
	private GameObject skull;
	private GameObject ploof;
	private GameObject snow;
	private GameObject stars;
	private GameObject explosion;
	private Texture2D[] TA_timerFront;
	private Texture2D[] TA_timer;
	private Texture2D[] TA_menu;
	private Texture2D[] TA_win;
	private Texture2D goaltex;
	private Texture2D goalbgtex;
	private Texture2D intromain;
	/// <summary>
	/// Full screen width by a tenth of the height, set in GetSizes; HUD rows are one fraction.y
	/// tall and sit at 9 * fraction.y, the bottom tenth of the screen.
	/// </summary>
	private Vector2 fraction;
	private Vector2 lastTouch;
	/// <summary>
	/// Swap counts by Chebyshev distance minus one, filled by Swap before victory and summed by
	/// goal modes 28 and 29.
	/// </summary>
	private int[] swapDistances;
	/// <summary>
	/// Per result row, set by Starsplosion to switch that row's star from a fade-in to a scale-in;
	/// index 0 also reveals the stars render texture.
	/// </summary>
	private bool[] showStar;
	/// <summary>
	/// Whether each secondary goal, current.goals[1] and current.goals[2], is met; once true
	/// GoalComplete never clears it.
	/// </summary>
	private bool[] goals;
	/// <summary>
	/// Copy of goals as met in this run, taken before saved results are merged in; decides which
	/// rows get a Starsplosion.
	/// </summary>
	private bool[] recent;
	/// <summary>
	/// Saved results from the bitmask: index 0 the main goal, 1 and 2 the secondary goals.
	/// </summary>
	private bool[] old;
	/// <summary>
	/// True while the pause menu is shown; Time.timeScale is 0 and iTween is paused for as long as
	/// it holds.
	/// </summary>
	private bool paused;
	/// <summary>
	/// False until the first full-stars shake prompt finishes its elastic grow; later prompts only
	/// wobble, see Plus1Star.
	/// </summary>
	private bool shakeText;
	private bool puzzleUnlocked;
	private bool hasExtraIntro;
	private bool swipe;
	private bool swipeleft;
	/// <summary>
	/// Set while a skip is played out by AutoFace or the menu's next button; it hides the result
	/// panel and stops Update from handling input.
	/// </summary>
	private bool autoface;
	/// <summary>
	/// Seconds left to show the ghost timer bar after a type 6 match; set to 2, counted down in
	/// EverySecond, and drawn at alpha deathelapse * 0.3.
	/// </summary>
	private int deathelapse;
	private int maxtime;
	private int highCombo;
	private int highSpread;
	private int infects;
	private int roygbCount;
	private int redtime;
	private int poofs;
	/// <summary>
	/// Which menu button was pressed last, so it can be drawn grey: 1 next, 2 retry on the result
	/// panel, 3 home in the pause menu, 4 home on the result panel, 5 and 6 the popup's yes and no.
	/// </summary>
	private int guiClicked;
	private int spoToNas;
	private int partyCount;
	private int level;
	private float time;
	/// <summary>
	/// Seconds of freeze left; while above 0 the countdown halts, bombs and infection do not
	/// advance and the HUD shows frozen textures. A type 5 match sets it to 4.
	/// </summary>
	private float stop;
	private float totalStop;
	private float maxStop;
	private float lowTime;
	/// <summary>
	/// Seconds of party mode left; drains in Update while wild, and EverySecond ends the party once
	/// it reaches 0 with nothing held.
	/// </summary>
	private float multiplier;
	private float totalMulti;
	private float maxMulti;
	private float biggestGap;
	private float lastTime;
	/// <summary>
	/// Timer bar fraction captured just before a type 6 match cut the time, drawn as a fading ghost
	/// bar.
	/// </summary>
	private float death;
	private float shakePercent;
	private float finishBtnPercent;
	private float goalInfoPercent;
	private float popupPercent;
	private string[] goalInfo;
	private string[] goalSummaries;
	private string levelId;
	private string vLevelId;
	/// <summary>
	/// Slide offsets for the timer row, goal row and pause button in units of their height; 1 keeps
	/// each below the screen's bottom edge and LoadGUI tweens them to 0.
	/// </summary>
	private float[] guiPercents;
	
	/// <summary>
	/// The four orthogonal neighbour offsets, used for bomb blasts, spread from infected tiles
	/// other than type 4, and the dead-board check on type 1 tiles.
	/// </summary>
	static readonly Idx2[] adjacent = new Idx2[4]
	{
		I( - 1, 0),
		I(0, - 1),
		I(0, 1),
		I(1, 0)
	};
	
	/// <summary>
	/// Offsets sampled by index when a type 4 infected tile spreads.
	/// </summary>
	static readonly Idx2[] multidir = new Idx2[10]
	{
		I( - 1, - 1),
		I( - 1, 0),
		I( - 1, 1),
		I(0, - 1),
		I(0, 1),
		I(1, - 1),
		I(0, - 1),
		I(1, - 1),
		I(1, 0),
		I(1, 1)
	};
	/// <summary>
	/// Starts all three HUD parts fully hidden so LoadGUI can slide them in.
	/// </summary>
	public Game()
	{
		guiPercents = new float[]{1f, 1f, 1f};
	}
	/// <summary>
	/// Decides whether the level is timed before base.Start runs, then starts the four ticking
	/// coroutines and the staged GUI loading. The star render textures are sized so each matches
	/// the screen in its own orientation: in portrait, stars_por becomes width by height and
	/// stars_lan height by width.
	/// </summary>
	protected override void Start()
	{
		// Main-game levels from index 8 and puzzles from index 8 run a countdown; others are
		// untimed and the timer bar gets zero width.
		timed = (Level.game == 0 && Level.idx >= 8) || (Level.game == 1 && !(Level.puzzleidx < 8));
		base.Start();
		Main.wild = false;
		Tile.selected = null;
		regens = new List<Regen>();
		tappables = new List<Star>();
		StartCoroutine("EveryTwentiethSecond");
		StartCoroutine("EveryTenthSecond");
		StartCoroutine("EveryQuarterSecond");
		StartCoroutine("EverySecond");
		StartCoroutine("LoadGUI");
		int length = ((!portrait) ? Screen.width : Screen.height);
		stars_por.height = (stars_lan.width = length);
		length = ((!portrait) ? Screen.height : Screen.width);
		stars_por.width = (stars_lan.height = length);
	}
	/// <summary>
	/// Draws one of three screens: the pause menu, the result panel once ended (unless a skip is
	/// playing out), or the in-play HUD. Unity calls OnGUI for layout, input and repaint events, so
	/// drawing-only work is guarded by repaint while buttons run on every event so they receive
	/// clicks.
	/// </summary>
	private void OnGUI()
	{
		bool repaint = Event.current.type.Equals(EventType.Repaint);
		// Pause menu: a light full-screen wash, mute and tutorial buttons in the corner, then the
		// level title, goal list and command buttons inside the centred square.
		if (paused)
		{
			GUI.color = new Color32(243, 243, 243, byte.MaxValue);
			GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), Image.pixel, ScaleMode.StretchToFill);
			GUI.color = Color.white;
			if (GUI.Button(new Rect(area * 0.01f, area * 0.01f, area * 0.13f, area * 0.13f), (!Play.mute) ? TA_menu[5] : TA_menu[4], center_st))
			{
				Music.ToggleMute();
			}
			if (Tutorial.hasTutorial)
			{
				// Steps the level index back one before loading the tutorial scene chosen by
				// Tutorial.FindAppropriate; timeScale is restored first because pausing set it to
				// 0.
				if (GUI.Button(new Rect(area * 0.16f, area * 0.01f, area * 0.13f, area * 0.13f), TA_menu[6], center_st))
				{
					Time.timeScale = 1f;
					if (mixed)
					{
						Level.idx--;
					}
					else
					{
						Level.puzzleidx--;
					}
					LoadScene(Tutorial.FindAppropriate());
				}
			}
			GUI.Label(new Rect(0f, area * 0.13f, area * 0.3f, area * 0.1f), vLevelId, Fonts.desStyCen);
			GUI.BeginGroup(new Rect(trim.x, trim.y, area, area));
			Rect titleRect = new Rect(area * 0.2f, area * 0.05f, Mathf.Ceil(area * 0.15f), Mathf.Ceil(area * 0.15f));
			for (int i = 0; i < 4; i++)
			{
				GUI.DrawTexture(titleRect, TA_menu[7 + i]);
				titleRect.x += titleRect.width;
			}
			if (repaint)
			{
				GUI.BeginGroup(new Rect(0f, area * 0.25f, area, areaHalf));
				float goalHeight = area * 0.167f;
				for (int i = 0; i < current.goals.Length; i++)
				{
					// In mixed levels below index 3 every row is placed one goal height down
					// instead of stacking by index.
					GUI.BeginGroup(new Rect(0f, (((!mixed || Level.idx >= 3) ? (i * goalHeight) : goalHeight)), area, goalHeight));
					DrawLongBar(ref area, 0.02f);
					GUI.Label(new Rect(area * 0.05f, 0f, area * 0.75f, goalHeight), goalInfo[i], Fonts.desStyLef);
					GUI.Box(new Rect(area * 0.85f, 0f, area * 0.15f, goalHeight), TA_goal[1], right_st);
					// A star on the row marks a goal already met in a saved run.
					if (old[i])
					{
						GUI.Box(new Rect(area * 0.875f, goalHeight * 0.09f, area * 0.1f, goalHeight * 0.75f), TA_goal[2], center_st);
					}
					if (i > 0)
					{
						GUI.Box(new Rect(area * 0.3f, goalHeight * 0.7f, area * 0.15f, area * 0.15f), TA_goal[3], center_st);
					}
					GUI.EndGroup();
				}
				GUI.EndGroup();
			}
			// Three buttons fill thirds of the width, or quarters in mixed mode to leave room for
			// a fourth.
			Rect buttonRect = new Rect(0f, area * 0.75f, area * ((!mixed) ? 0.33f : 0.25f), area * 0.2f);
			for (int i = 0; i < 3; i++)
			{
				// Only the home button turns grey once pressed, so it shows as taken while the
				// scene loads.
				GUI.color = ((guiClicked != 3 || i != 1) ? Color.white : Color.gray);
				if (GUI.Button(buttonRect, (i != 0) ? ((i != 1) ? Image.arrow : Image.home) : TA_menu[0], center_st))
				{
					Time.timeScale = 1f;
					iTween.Resume();
					// Buttons in order: retry clears stats and rebuilds the board, home loads the
					// home scene, the arrow resumes.
					if (i == 0)
					{
						SetDefaults();
						Reset();
					}
					else if (i == 1)
					{
						guiClicked = 3;
						LoadScene("Home");
					}
					else
					{
						Play.Long();
						paused = false;
					}
				}
				buttonRect.x += buttonRect.width;
			}
			if (mixed && Level.idx < Level.list.Length)
			{
				// The level hasn't been passed yet, so the fourth button skips it: with skips left
				// it resumes and plays AutoFace, otherwise it opens the store. A small badge shows
				// the skip count.
				if (Player.max[Level.game] <= level)
				{
					GUI.color = ((Player.skips <= 0) ? Color.gray : Color.white);
					if (GUI.Button(buttonRect, TA_menu[3], center_st))
					{
						if (Player.skips > 0)
						{
							Unpause();
							StartCoroutine("AutoFace");
						}
						else
						{
							Store.BuySkips();
						}
					}
					GUI.color = Color.white;
					buttonRect.x += buttonRect.width * 0.6f;
					buttonRect.y += buttonRect.height * 0.1f;
					// Shrinks the rectangle to a square badge at 40 percent of the button height,
					// placed toward its right side.
					buttonRect.width = (buttonRect.height *= 0.4f);
					GUI.DrawTexture(buttonRect, TA_menu[11], ScaleMode.ScaleToFit);
					GUI.Label(buttonRect, Player.skips.ToString(), Fonts.desStyWhi);
				}
				else if (GUI.Button(buttonRect, TA_menu[2], center_st))
				{
					autoface = (ended = true);
					Unpause();
					DetermineWhatToDoNext();
				}
			}
			GUI.EndGroup();
		}
		else if (ended && !autoface)
		{
			// Result panel: the outer group grows vertically from the middle with
			// scorePercents[11], which MarkVictoryCoroutine sets to 1 and NextLevel or ToNewPuzzle
			// tween back to 0 to collapse it.
			GUI.BeginGroup(new Rect(0f, Screen.height * 0.5f - Screen.height * 0.5f * scorePercents[11], Screen.width, Screen.height * scorePercents[11]));
			if (repaint)
			{
				// Red wash on failure, white on victory, reaching alpha 153 when scorePercents[0]
				// is 1.
				if (!victory)
				{
					GUI.color = new Color32(230, 20, 20, (byte)(scorePercents[0] * 0.6f * 255f));
				}
				else
				{
					GUI.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, (byte)(scorePercents[0] * 0.6f * 255f));
				}
				GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), Image.pixel, ScaleMode.StretchToFill);
				GUI.color = Color.white;
				// Overlays the stars camera's render texture once the first row's star has fired.
				if (showStar != null && showStar[0])
				{
					GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), (!portrait) ? stars_lan : stars_por);
				}
				if (!victory)
				{
					// Failure title tiles drop in from above as scorePercents[0] goes from 0 to 1:
					// y moves from -0.4 to 0.3 of the screen height.
					Rect failRect = new Rect(Mathf.Round(trim.x + area * 0.1f), Mathf.Round(-Screen.height * 0.4f + scorePercents[0] * Screen.height * 0.7f), Mathf.Round(area * 0.2f), Mathf.Round(area * 0.2f));
					for (int i = 0; i < 4; i++)
					{
						GUI.DrawTexture(failRect, TA_win[1 + i], ScaleMode.StretchToFill);
						failRect.x += failRect.width;
					}
				}
			}
			// On victory the inner group's width grows with scorePercents[0], revealing the
			// content left to right.
			GUI.BeginGroup(new Rect(trim.x, trim.y, area * ((!victory) ? 1f : scorePercents[0]), area));
			if (victory && repaint)
			{
				Rect winRect = new Rect(area * 0.1f, area * 0.05f, area * 0.2f, area * 0.2f);
				for (int i = 0; i < 4; i++)
				{
					GUI.DrawTexture(winRect, TA_win[5 + i], ScaleMode.StretchToFill);
					winRect.x += winRect.width;
				}
				GUI.BeginGroup(new Rect(0f, area * 0.3f, area, area * 0.4f));
				float boxHeight = area * 0.4f * 0.33f;
				for (int i = 0; i < current.goals.Length; i++)
				{
					// Row i is clipped to width area * scorePercents[i*3+1]; scorePercents[i*3+2]
					// drives its count-up and [i*3+3] its star, so each row owns three consecutive
					// tween slots.
					GUI.BeginGroup(new Rect(0f, (((!mixed || Level.idx >= 3) ? (i * boxHeight) : boxHeight)), area * scorePercents[i * 3 + 1], boxHeight));
					// Long-bar rows show a text summary and, for secondary goals with details, the
					// counted score; other rows show a progress bar.
					if (current.goals[i].longbar)
					{
						DrawLongBar(ref area, 0f);
						GUI.Label(new Rect(area * 0.05f, 0f, area * 0.75f, boxHeight), goalSummaries[i], Fonts.desStyLef);
						if (i > 0 && current.goals[i].details)
						{
							GUI.Box(new Rect(area * 0.71f, 0f, area * 0.15f, boxHeight), TA_goal[1], center_st);
							// Counts up from 0 to the secondary score as its tween runs, e.g. a
							// score of 8 shows 4 halfway.
							GUI.Label(new Rect(area * 0.71f, 0f, area * 0.15f, boxHeight), Mathf.RoundToInt(scors[i - 1] * scorePercents[i * 3 + 2]).ToString(), Fonts.desStyCen);
						}
						if (i > 0)
						{
							GUI.Box(new Rect(area * 0.3f, boxHeight * 0.7f, area * 0.15f, area * 0.15f), TA_goal[3], center_st);
						}
					}
					else
					{
						Rect barRect = new Rect(0f, 0f, Mathf.Round(area * 0.167f), Mathf.Round(area * 0.167f));
						for (int j = 0; j < 3; j++)
						{
							GUI.DrawTexture(barRect, TA_goal[4 + j], ScaleMode.StretchToFill);
							barRect.x += barRect.width;
						}
						GUI.Label(new Rect(area * 0.05f, 0f, area * 0.4f, boxHeight), goalSummaries[i], Fonts.desStyLef);
						GUI.DrawTextureWithTexCoords(new Rect(area * 0.55f, 0f, area * 0.3f, area * 0.15f), TA_win[0], new Rect(0f, 0.5f, 1f, 0.5f));
						// Fill is score over goal clamped to 1, with row 0 using the main score
						// and later rows scors; e.g. 12 of 10 fills fully, and a goal count of 0
						// draws an empty bar.
						float filled = Mathf.Min((current.goals[i].count != 0) ? (((i == 0) ? Main.score : scors[i - 1]) / (float)current.goals[i].count) : 0f, 1f);
						// The lower half of TA_win[0] is clipped to the fill width, drawn over the
						// upper half laid down first.
						GUI.BeginGroup(new Rect(area * 0.55f, 0f, area * 0.3f * filled * scorePercents[i * 3 + 2], area * 0.15f));
						GUI.DrawTextureWithTexCoords(new Rect(0f, 0f, area * 0.3f, area * 0.15f), TA_win[0], new Rect(0f, 0f, 1f, 0.5f));
						GUI.EndGroup();
						GUI.Label(new Rect(area * 0.54f, 0f, area * 0.315f, boxHeight), Mathf.RoundToInt(scorePercents[i * 3 + 2] * ((i != 0) ? scors[i - 1] : Main.score)) + "/" + current.goals[i].count, Fonts.desStyCen);
						if (i > 0)
						{
							GUI.Box(new Rect(area * 0.1f, boxHeight * 0.7f, area * 0.15f, area * 0.15f), TA_goal[3], center_st);
						}
					}
					GUI.Box(new Rect(area * 0.85f, 0f, area * 0.15f, boxHeight), TA_goal[1], right_st);
					// Rows whose goal counts as met get a star; before Starsplosion fires for the
					// row it fades in, afterwards it scales in.
					if (i == 0 && Main.victory || goals[i - 1])
					{
						if (showStar[i])
						{
							float starPercent = scorePercents[i * 3 + 3];
							// Scale runs from 6 at the tween's start to 1 at its end, e.g. 3.5
							// halfway, pivoting on the star box centre.
							float scale = 1f + 5f * (1f - starPercent);
							GUIUtility.ScaleAroundPivot(new Vector2(scale, scale), new Vector2(area * 0.925f, boxHeight * 0.5f));
							if ((i == 0 && Main.victory || goals[i - 1]))
							{
								GUI.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, (byte)(255f * starPercent));
								GUI.Box(new Rect(area * 0.89f, boxHeight * 0.029f, area * 0.0875f, boxHeight * 0.875f), TA_goal[2], center_st);
								GUI.color = Color.white;
							}
							GUI.matrix = Matrix4x4.identity;
						}
						else
						{
							float alpha = scorePercents[i * 3 + 3];
							GUI.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, (byte)(255f * alpha));
							GUI.Box(new Rect(area * 0.89f, boxHeight * 0.029f, area * 0.0875f, boxHeight * 0.875f), TA_goal[2], center_st);
							GUI.color = Color.white;
						}
					}
					GUI.EndGroup();
				}
				GUI.EndGroup();
			}
			GUI.EndGroup();
			// Bottom buttons slide in horizontally with scorePercents[10], the last slot
			// MarkVictoryCoroutine starts.
			GUI.BeginGroup(new Rect(trim.x, Screen.height * 0.75f, area * scorePercents[10], Screen.height * 0.2f));
			if (guiClicked == 2)
			{
				GUI.color = Color.gray;
			}
			Rect menuRect = new Rect(0f, 0f, area * 0.33f, area * 0.2f);
			if (GUI.Button(menuRect, TA_menu[0], Fonts.desStyCen))
			{
				guiClicked = 2;
				Reset();
				SetDefaults();
			}
			GUI.color = ((guiClicked != 4) ? Color.white : Color.gray);
			menuRect.x += menuRect.width;
			if (GUI.Button(menuRect, Image.home, Fonts.desStyCen))
			{
				guiClicked = 4;
				LoadScene("Home");
			}
			GUI.color = Color.white;
			menuRect.x += menuRect.width;
			// A saved key means this level was finished before, which allows moving on without a
			// skip.
			bool hasSave = PlayerPrefs.HasKey(levelId);
			// Greyed while the next scene loads, or when a failed, unsaved level can't be skipped
			// because no skips are left.
			if ((guiClicked == 1 && Application.isLoadingLevel) || (!victory && Player.skips == 0 && !hasSave))
			{
				GUI.color = Color.gray;
			}
			bool canAdvance;
			// Moving on is possible in mixed mode when levels remain or the level was won, or in
			// puzzles when a next puzzle exists and enough stars unlock it.
			if (canAdvance = ((mixed && (Level.idx < Level.list.Length || victory)) || (Level.game == 1 && Level.puzzleidx < Level.puzzles.Length - 1 && Level.puzzleUnlocks[Level.puzzleidx] <= Player.stars)))
			{
				if (GUI.Button(menuRect, (!victory && !hasSave) ? TA_menu[3] : TA_menu[2], Fonts.desStyCen))
				{
					guiClicked = 1;
					// A win first shows the puzzle-unlocked popup if one was unlocked, loads the
					// Thanks scene after mixed level 60, or moves on; a saved level moves on;
					// otherwise a skip is spent via AutoFace, and with none left the store opens.
					if (victory || hasSave || Player.skips > 0)
					{
						if (victory)
						{
							if (puzzleUnlocked)
							{
								Play.Spring();
								iTween.ValueTo(base.gameObject, iTween.Hash("from", 0f, "to", 1f, "onupdate", "SetPopupPercent", "easetype", iTween.EaseType.easeOutElastic));
							}
							else if (mixed && Level.idx == 60)
							{
								LoadScene("Thanks");
							}
							else
							{
								DetermineWhatToDoNext();
							}
						}
						else if (hasSave)
						{
							DetermineWhatToDoNext();
						}
						else
						{
							ended = false;
							StartCoroutine("AutoFace");
						}
					}
					else
					{
						Store.BuySkips();
					}
				}
			}
			GUI.color = Color.white;
			// The skip badge appears only where the button would spend a skip.
			if (canAdvance && !victory && !hasSave)
			{
				GUI.DrawTexture(new Rect(menuRect.x + menuRect.width * 0.6f, menuRect.y, menuRect.width * 0.3f, menuRect.height * 0.5f), TA_menu[11], ScaleMode.ScaleToFit);
				GUI.Label(new Rect(menuRect.x + menuRect.width * 0.6f, menuRect.y, menuRect.width * 0.3f, menuRect.height * 0.5f), Player.skips.ToString(), Fonts.desStyWhi);
			}
			GUI.EndGroup();
			GUI.BeginGroup(new Rect(trim.x, trim.y, area, area));
			// Puzzle popup scaled about the square's centre by popupPercent, tweened up with an
			// elastic ease when opened.
			if (puzzleUnlocked && popupPercent > 0f)
			{
				GUIUtility.ScaleAroundPivot(new Vector2(popupPercent, popupPercent), new Vector2(areaHalf, areaHalf));
				GUI.DrawTextureWithTexCoords(new Rect(0f, area * 0.175f, area, area * 0.65f), Image.popup, new Rect(0f, 0.35f, 1f, 0.65f));
				GUI.Label(new Rect(area * 0.05f, area * 0.15f, area * 0.9f, area * 0.3f), "Puzzle Unlocked!", Fonts.titSty);
				GUI.Label(new Rect(area * 0.05f, area * 0.3f, area * 0.9f, area * 0.4f), "You've unlocked a Puzzle!\nWould you like to play it now?", Fonts.desStyCen);
				GUI.color = ((guiClicked != 5) ? Color.white : Color.gray);
				GUI.DrawTextureWithTexCoords(new Rect(area * 0.05f, area * 0.625f, area * 0.35f, area * 0.16f), Image.popup, new Rect(0f, 0f, 0.465f, 0.21f));
				if (GUI.Button(new Rect(area * 0.05f, area * 0.625f, area * 0.35f, area * 0.19f), string.Empty, GUIStyle.none))
				{
					// Yes switches to the newest unlocked puzzle and shrinks the popup;
					// ToNewPuzzle runs when the shrink completes.
					Level.game = 1;
					Level.puzzleidx = Player.max[1];
					guiClicked = 5;
					Play.FlyIn();
					iTween.ValueTo(base.gameObject, iTween.Hash("from", 1f, "to", 0f, "onupdate", "SetPopupPercent", "easetype", iTween.EaseType.easeInExpo, "time", tweenSpeed, "oncomplete", "ToNewPuzzle"));
				}
				GUI.color = ((guiClicked != 6) ? Color.white : Color.gray);
				GUI.DrawTextureWithTexCoords(new Rect(area * 0.6f, area * 0.625f, area * 0.35f, area * 0.16f), Image.popup, new Rect(0f, 0f, 0.465f, 0.21f));
				if (GUI.Button(new Rect(area * 0.6f, area * 0.625f, area * 0.35f, area * 0.19f), string.Empty, GUIStyle.none))
				{
					guiClicked = 6;
					Play.FlyIn();
					iTween.ValueTo(base.gameObject, iTween.Hash("from", 1f, "to", 0f, "onupdate", "SetPopupPercent", "easetype", iTween.EaseType.easeInExpo, "time", tweenSpeed, "oncomplete", "NotToNewPuzzle"));
				}
				GUI.color = Color.white;
				GUI.Label(new Rect(area * 0.05f, area * 0.525f, area * 0.35f, area * 0.35f), "Yes", Fonts.titSty);
				GUI.Label(new Rect(area * 0.6f, area * 0.525f, area * 0.35f, area * 0.35f), "No", Fonts.titSty);
				GUI.matrix = Matrix4x4.identity;
			}
			GUI.EndGroup();
			GUI.EndGroup();
		}
		else
		{
			// In-play HUD. A blue wash shows freeze at alpha 100 * stop * 0.25, so 100 at the full
			// 4 seconds, fading to 0.
			if (repaint && stop > 0f)
			{
				GUI.color = new Color32(200, 215, byte.MaxValue, (byte)(100f * stop * 0.25f));
				GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), Image.pixel, ScaleMode.StretchToFill);
				GUI.color = Color.white;
			}
			if (TA_menu != null)
			{
				// The corner button is 8 percent of the screen's long side; guiPercents[2] pushes
				// it below the bottom edge until LoadGUI slides it in.
				float btnSize = ((!portrait) ? Screen.width : Screen.height) * 0.08f;
				GUI.BeginGroup(new Rect(Screen.width - btnSize, Screen.height - btnSize + guiPercents[2] * btnSize, btnSize, btnSize));
				// Before victory the corner holds pause, which opens only when no spawn is pending
				// and the level isn't ending; after victory it becomes a finish arrow that ends
				// the level.
				if (!victory && (introStep != 0 || (mixed && Level.idx < 3)))
				{
					if (GUI.Button(new Rect(0f, 0f, btnSize, btnSize), TA_menu[1], right_st) && available.Count == 0 && !ended && !autoface)
					{
						Play.Long();
						Pause();
					}
				}
				else
				{
					// Scaled only while its elastic tween is mid-way; at 0 it isn't shrunk to
					// nothing, and at 1 no transform is needed.
					if (finishBtnPercent != 0f && finishBtnPercent != 1f)
					{
						GUIUtility.ScaleAroundPivot(new Vector2(finishBtnPercent, finishBtnPercent), new Vector2(btnSize * 0.5f, btnSize * 0.5f));
					}
					if (GUI.Button(new Rect(0f, 0f, btnSize, btnSize), Image.arrow, right_st) && !ended && started)
					{
						MarkVictory();
					}
					GUI.matrix = Matrix4x4.identity;
				}
				GUI.EndGroup();
			}
			if (repaint)
			{
				// Intro cards before the first pick: step 0 drops the mode card, optional shake
				// image and goal rows in with introPercents; step 1 throws them off the bottom
				// while rotating by randRot.
				if (!started)
				{
					if (introStep == 0)
					{
						GUI.DrawTexture(new Rect(trim.x + area * 0.25f, -Screen.height * 0.3f + Screen.height * ((!mixed || Level.idx >= 3) ? 0.4f : 0.6f) * introPercents[0], area * 0.45f, area * 0.45f), intromain, ScaleMode.StretchToFill);
						if (hasExtraIntro)
						{
							GUI.DrawTextureWithTexCoords(new Rect(trim.x + area * 0.1f, -Screen.height * 0.2f + Screen.height * 0.2f * introPercents[0], area * 0.4f, area * 0.175f), Image.shake, new Rect(0.525f, (current.mode != 3) ? 0f : 0.225f, 0.475f, 0.225f));
						}
						if (!mixed || Level.idx > 2)
						{
							float goalHeight = area * 0.167f;
							for (int i = 0; i < current.goals.Length; i++)
							{
								// Goal row i starts i rows further above and ends i rows further
								// below, so the rows fan into a stack as introPercents[i+1] goes
								// from 0 to 1.
								GUI.BeginGroup(new Rect((Screen.width - area) * 0.5f, -Screen.height * 0.4f - goalHeight * i + (Screen.height * 0.8f + goalHeight * i * 2f) * introPercents[i + 1], area, goalHeight));
								DrawLongBar(ref area, 0.02f);
								GUI.Label(new Rect(area * 0.05f, 0f, area * 0.75f, goalHeight), goalInfo[i], Fonts.desStyLef);
								GUI.Box(new Rect(area * 0.85f, 0f, area * 0.15f, goalHeight), TA_goal[1], right_st);
								if (old[i])
								{
									GUI.Box(new Rect(area * 0.875f, goalHeight * 0.09f, area * 0.1f, goalHeight * 0.75f), TA_goal[2], center_st);
								}
								if (i > 0)
								{
									GUI.Box(new Rect(area * 0.3f, goalHeight * 0.7f, area * 0.15f, area * 0.15f), TA_goal[3], center_st);
								}
								GUI.EndGroup();
							}
						}
					}
					else if (introStep == 1 && introPercents[0] < 1f)
					{
						// Drops by 1.2 screen heights as introPercents[0] goes to 1 and rotates up
						// to randRot degrees; the saved matrix is restored so later drawing isn't
						// rotated.
						Rect introRect = new Rect(trim.x + area * 0.25f, Screen.height * ((!mixed || Level.idx >= 3) ? 0.1f : 0.3f) + Screen.height * 1.2f * introPercents[0], area * 0.45f, area * 0.45f);
						Matrix4x4 savedMatrix = GUI.matrix;
						GUIUtility.RotateAroundPivot(randRot * introPercents[0], new Vector2(introRect.x + introRect.width * 0.5f, introRect.y + introRect.height * 0.5f));
						GUI.DrawTexture(introRect, intromain, ScaleMode.StretchToFill);
						GUI.matrix = savedMatrix;
						if (hasExtraIntro)
						{
							introRect = new Rect(trim.x + area * 0.1f, Screen.height * ((!mixed || Level.idx >= 3) ? 0f : 0.15f) + Screen.height * 1.2f * introPercents[0], area * 0.4f, area * 0.175f);
							GUIUtility.RotateAroundPivot(randRot * introPercents[0], new Vector2(introRect.x + introRect.width * 0.5f, introRect.y + introRect.height * 0.5f));
							GUI.DrawTextureWithTexCoords(introRect, Image.shake, new Rect(0.525f, (current.mode != 3) ? 0f : 0.225f, 0.475f, 0.225f));
							GUI.matrix = savedMatrix;
						}
						if (!mixed || Level.idx > 2)
						{
							float goalHeight = area * 0.167f;
							for (int i = 0; i < current.goals.Length; i++)
							{
								GUI.BeginGroup(new Rect((Screen.width - area) * 0.5f, Screen.height * 0.4f - goalHeight * i + goalHeight * i * 2f + Screen.height * 1.2f * introPercents[i], area, goalHeight));
								DrawLongBar(ref area, 0.02f);
								GUI.Label(new Rect(area * 0.05f, 0f, area * 0.75f, goalHeight), goalInfo[i], Fonts.desStyLef);
								GUI.Box(new Rect(area * 0.85f, 0f, area * 0.15f, goalHeight), TA_goal[1], right_st);
								if (old[i])
								{
									GUI.Box(new Rect(area * 0.875f, goalHeight * 0.09f, area * 0.1f, goalHeight * 0.75f), TA_goal[2], center_st);
								}
								if (i > 0)
								{
									GUI.Box(new Rect(area * 0.3f, goalHeight * 0.7f, area * 0.15f, area * 0.15f), TA_goal[3], center_st);
								}
								GUI.EndGroup();
							}
						}
					}
				}
				else if (taps.Count == 7 && shakePercent != 0f)
				{
					// With all seven stars collected the shake prompt rotates by randRot *
					// shakePercent; the first time it also grows from nothing, later it only
					// wobbles. In landscape the image is turned 90 degrees and turned back before
					// the group ends.
					GUI.BeginGroup(new Rect(trim.x + area * 0.25f, trim.y, areaHalf, area));
					GUIUtility.RotateAroundPivot(randRot * shakePercent, new Vector2(area * 0.25f, areaHalf));
					if (!shakeText)
					{
						GUIUtility.ScaleAroundPivot(new Vector2(shakePercent, shakePercent), new Vector2(area * 0.25f, areaHalf));
					}
					if (!portrait)
					{
						GUIUtility.RotateAroundPivot(90f, new Vector2(area * 0.25f, areaHalf));
					}
					GUI.DrawTexture(new Rect(0f, 0f, area, area), Image.shake, ScaleMode.StretchToFill);
					if (!portrait)
					{
						GUIUtility.RotateAroundPivot(- 90f, new Vector2(area * 0.25f, areaHalf));
					}
					GUI.EndGroup();
					GUI.BeginGroup(new Rect(trim.x + area * 0.4f, trim.y + area * 0.225f, area * 0.2f, area * 0.6f));
					GUIUtility.RotateAroundPivot(90f, new Vector2(area * 0.1f, area * 0.3f));
					GUI.DrawTexture(new Rect(- area * 0.525f, 0f, area, area), Image.shake, ScaleMode.StretchToFill);
					GUI.matrix = Matrix4x4.identity;
					GUI.EndGroup();
				}
			}
			// Timer width is 0 when untimed, so the goal panel starts from the left; otherwise 70
			// percent of the width in landscape and 55 in portrait.
			int timerWidth = ((!timed) ? 0 : ((int)(Screen.width * ((!portrait) ? 0.7f : 0.55f))));
			float goalWidth = Screen.width * 0.85f - timerWidth;
			if (goaltex != null)
			{
				GUI.BeginGroup(new Rect(0f, fraction.y * 9f + guiPercents[1] * fraction.y, Screen.width, fraction.y));
				if (!portrait)
				{
					// Landscape widens the goal panel by a sixth of the difference between width
					// and height.
					goalWidth += (Screen.width - Screen.height) * 0.167f;
				}
				float iconSize = fraction.y * ((!portrait) ? 0.925f : 0.85f);
				GUI.BeginGroup(new Rect(Screen.width * 0.025f + timerWidth, 0f, goalWidth, fraction.y));
				// Tapping the goal panel pops its description in with an elastic tween and
				// schedules hiding it 3 seconds later; taps while it's showing are ignored.
				if (GUI.Button(new Rect(0f, 0f, goalWidth, fraction.y), goalbgtex, left_st) && goalInfoPercent == 0f)
				{
					goalInfoPercent = 0f;
					iTween.ValueTo(base.gameObject, iTween.Hash("from", 0f, "to", 1f, "onupdate", "SetGoalInfoPercent", "easetype", iTween.EaseType.easeOutElastic));
					Invoke("HideGoalInfoPercent", 3f);
				}
				GUI.DrawTexture(new Rect(0f, fraction.y * ((!portrait) ? 0.015f : 0.05f), iconSize, iconSize), goaltex, ScaleMode.StretchToFill);
				// Shows how many more are needed, never below 0.
				GUI.Label(new Rect(iconSize, 0f, iconSize * 0.9f, fraction.y), Mathf.Max(current.goal - Main.score, 0).ToString(), Fonts.desStyCen);
				GUI.EndGroup();
				GUI.EndGroup();
			}
			// The timer and markers below are drawing only, so other events stop here.
			if (!repaint)
			{
				return;
			}
			GUI.BeginGroup(new Rect(0f, fraction.y * 9f + guiPercents[0] * fraction.y, Screen.width, fraction.y));
			// Maps seconds left onto the bar with the curve described at timerK; e.g. 15 seconds
			// gives (24.50 + 0.99) * 0.01, about 0.255 of the bar.
			float timeFraction = (6.53465366f * time * time / 60f + 0.0660066f * time) * timerK;
			GUI.color = Color.white;
			GUI.BeginGroup(new Rect(Screen.width * 0.025f, 0f, timerWidth, fraction.y));
			int capWidth = Mathf.RoundToInt(Screen.width * 0.05f);
			int barWidth = Mathf.RoundToInt(timerWidth - Screen.width * 0.1f);
			if (timed && TA_timer != null)
			{
				GUI.BeginGroup(new Rect(0f, 0f, capWidth, fraction.y));
				// End caps draw a box 40 caps wide into a group one cap wide, so only the left
				// edge of the texture shows; the right cap offsets by -39 caps to show the right
				// edge.
				GUI.Box(new Rect(0f, 0f, capWidth * 40f, fraction.y), TA_timer[(stop <= 0f) ? 0 : 3], left_st);
				GUI.EndGroup();
				GUI.BeginGroup(new Rect(capWidth, 0f, barWidth, fraction.y));
				if (stop > 0f)
				{
					// Frozen fill tiles square cells of side fraction.y across the bar, cycling
					// through three textures; one extra cell is drawn and clipped by the group.
					float tileCount = barWidth / fraction.y;
					float tileSize = barWidth / tileCount;
					int lastTile = Mathf.CeilToInt(tileCount);
					for (int i = 0; i <= lastTile; i++)
					{
						GUI.DrawTexture(new Rect(i * tileSize, 0f, tileSize, tileSize), TA_timer[4 + i % 3], ScaleMode.StretchToFill);
					}
				}
				else
				{
					GUI.DrawTexture(new Rect(0f, 0f, barWidth, fraction.y), TA_timer[1], ScaleMode.StretchToFill);
				}
				GUI.EndGroup();
				GUI.BeginGroup(new Rect(capWidth + barWidth, 0f, capWidth, fraction.y));
				GUI.Box(new Rect(-capWidth * 39f, 0f, capWidth * 40f, fraction.y), TA_timer[(!(stop > 0f)) ? 2 : 7], right_st);
				GUI.EndGroup();
			}
			float inset = Screen.width * ((!portrait) ? 0.01f : 0.02f);
			if (timed && TA_timer != null)
			{
				// The ghost bar shows the pre-cut time fraction at alpha 0.6, then 0.3, over the
				// two seconds after a type 6 match.
				if (deathelapse > 0)
				{
					GUI.color = new Color(1f, 1f, 1f, deathelapse * 0.3f);
					GUI.DrawTexture(new Rect(inset, fraction.y * 0.205f, (timerWidth - inset * 2f) * death, fraction.y * 0.59f), TA_timerFront[2], ScaleMode.StretchToFill);
					GUI.color = Color.white;
				}
				if (time > 0f)
				{
					// Fill texture by time: (int)(15 / time) is 0 above 15 seconds, 1 down to 7.5
					// and 2 at 7.5 or less, capped at 2; texture 3 while frozen.
					GUI.DrawTexture(new Rect(inset, fraction.y * 0.205f, (timerWidth - inset * 2f) * timeFraction, fraction.y * 0.59f), TA_timerFront[((!(stop > 0f)) ? Mathf.Min((int)(15f / time), 2) : 3)], ScaleMode.StretchToFill);
				}
			}
			if (multiplier > 0f)
			{
				// Party time uses the same curve at double the remaining seconds, so a full
				// 15-second party fills the whole bar.
				float partyTime = multiplier * 2f;
				timeFraction = (6.53465366f * partyTime * partyTime / 60f + 0.0660066f * partyTime) * timerK;
				GUI.color = Tile.CURRENT_WILD;
				GUI.DrawTexture(new Rect(inset, fraction.y * 0.205f, (timerWidth - inset * 2f) * timeFraction, fraction.y * 0.59f), TA_timerFront[4], ScaleMode.StretchToFill);
			}
			if (taps.Count > 0)
			{
				GUI.color = Tile.CURRENT_WILD;
				for (int i = 0; i < taps.Count; i++)
				{
					// Marker i sits where (i + 1) * 3.5 seconds falls on the curve and the seventh
					// at 30 seconds, the bar's end; each is tilted by the random angle stored in
					// taps[i].
					float tapTime = ((i != 6) ? ((i + 1) * 3.5f) : 30f);
					timeFraction = (6.53465366f * tapTime * tapTime / 60f + 0.0660066f * tapTime) * timerK;
					GUIUtility.RotateAroundPivot(taps[i], new Vector2(inset + (timerWidth - inset * 2f) * timeFraction, fraction.y * 0.225f));
					GUI.Box(new Rect(inset + (timerWidth - inset * 2f) * timeFraction - Screen.width * 0.05f, fraction.y * 0.225f, Screen.width * 0.1f, fraction.y * 0.55f), TA_timer[8], center_st);
					GUI.matrix = Matrix4x4.identity;
				}
			}
			GUI.color = Color.white;
			GUI.EndGroup();
			GUI.EndGroup();
			if (goalInfoPercent > 0f)
			{
				// The info popup is twice the gap between the 85 percent mark and the timer width,
				// computed as if timed so it keeps its size on untimed levels; it rises into view
				// as goalInfoPercent grows.
				float infoWidth = (Screen.width * 0.85f - (int)(Screen.width * ((!portrait) ? 0.7f : 0.55f))) * 2f;
				float infoHeight = Mathf.Round(infoWidth * 0.33f);
				GUI.BeginGroup(new Rect(((!timed) ? (infoWidth * 0.5f) : 0f) + timerWidth - infoHeight, fraction.y * 9f - infoHeight * 0.8f + (1f - goalInfoPercent) * infoHeight * 3f, infoWidth, infoHeight));
				Rect infoRect = new Rect(0f, 0f, infoHeight, infoHeight);
				for (int i = 0; i < 3; i++)
				{
					GUI.DrawTexture(infoRect, TA_goal[4 + i], ScaleMode.StretchToFill);
					infoRect.x += infoRect.width;
				}
				// Formats the mode's description with the distance to the goal and an 's' when
				// more than one remains.
				GUI.Label(new Rect(0f, (0f - infoHeight) * 0.125f, infoWidth, infoHeight), (!Main.victory) ? string.Format(MODE.descriptions[current.mode], Mathf.Abs(current.goal - Main.score), (Mathf.Abs(current.goal - Main.score) <= 1) ? string.Empty : "s") : "You've already won!", Fonts.desStyCen);
				GUI.EndGroup();
			}
		}
	}
	/// <summary>
	/// Handles Escape as a pause toggle and advances the intro, then while play is live advances
	/// timers, tappable stars and party entry, and drives the pick, drag and release cycle for
	/// tiles. The early return keeps input out while paused, ended, skipping, or while intro tweens
	/// still run before the first pick.
	/// </summary>
	protected override void Update()
	{
		base.Update();
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (!paused)
			{
				paused = true;
				Time.timeScale = 0f;
				iTween.Pause();
			}
			else
			{
				paused = false;
				Time.timeScale = 1f;
				iTween.Resume();
			}
		}
		// The intro advances on a click once its last card has landed, or on its own in the first
		// mixed levels; each card gets its own tween writing into a fresh introPercents, and the
		// board scales in while SpawnNext runs.
		if (introStep == 0 && introPercents[3] == 1f && TA_menu != null && (Input.GetMouseButtonDown(0) || (mixed && Level.idx < 3)))
		{
			introStep++;
			introPercents = new float[4];
			for (int i = 0; i < 4; i++)
			{
				// Copies the loop index so each delegate writes its own slot rather than the final
				// value of i.
				int index = i;
				iTween.ValueTo(base.gameObject, iTween.Hash("from", 0f, "to", 1f, "easetype", iTween.EaseType.easeInQuad, "time", 0.5f, "delay", tweenSpeed, "onupdate", (Action<object>)delegate(object newVal2)
				{
					introPercents[index] = (float)newVal2;
				}));
			}
			iTween.ScaleTo(iparent.gameObject, iTween.Hash("scale", Vector3.one, "delay", 0.2f, "time", 1f + available.Count * 0.0375f, "easetype", iTween.EaseType.easeOutElastic, "onstart", "SpawnNext", "onstarttarget", base.gameObject));
		}
		if (paused || ended || autoface || (!started && iTween.Count() > 1))
		{
			return;
		}
		// Untapped stars spin at 45 degrees per second.
		for (int i = 0; i < tappables.Count; i++)
		{
			if ((bool)tappables[i] && !tappables[i].tapped)
			{
				tappables[i].transform.Rotate(0f, 0f, 45f * Time.deltaTime);
			}
		}
		// In mode 3, a strong shake (squared acceleration above 3, about 1.73 g) with at least one
		// star collected starts party mode, but not while a tile is held.
		if (Tile.selected == null && current.mode == 3 && taps.Count > 0 && Input.acceleration.sqrMagnitude > 3f)
		{
			EnterWild();
		}
		if (started)
		{
			// The countdown halts while frozen; lowTime keeps the lowest time reached before
			// victory, for goal mode 11.
			if (stop <= 0f)
			{
				if (timed)
				{
					time -= Time.deltaTime;
				}
				if ((!victory) && time < lowTime)
				{
					lowTime = time;
				}
			}
			else
			{
				stop -= Time.deltaTime;
				// Freeze ends: snow emission stops and the water gets its normal texture and
				// wiggle back.
				if (stop <= 0f)
				{
					Play.Ice();
					snowinst.GetComponent<ParticleSystem>().enableEmission = false;
					water.renderer.material.mainTexture = TA_water[0];
					water.renderer.material.SetFloat("_WiggleStrength", 0.05f);
				}
			}
			if (wild)
			{
				// totalMulti measures the current party and maxMulti the longest, for goal mode
				// 18.
				multiplier -= Time.deltaTime;
				totalMulti += Time.deltaTime;
				if (totalMulti > maxMulti)
				{
					maxMulti = totalMulti;
				}
			}
		}
		// A press with at most one finger either taps a star or picks up a tile; stars are tested
		// from the newest back and the first hit wins.
		if ((Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) && Input.touchCount <= 1)
		{
			bool hitStar = false;
			if (tappables.Count > 0)
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				for (int i = tappables.Count - 1; i >= 0; i--)
				{
					if (tappables[i] == null)
					{
						tappables.RemoveAt(i);
					}
					else if (!tappables[i].tapped)
					{
						hit = default(RaycastHit);
						if (tappables[i].collider.Raycast(ray, out hit, 100f))
						{
							// Sends the star toward the next marker on the timer bar: with 2
							// collected it goes to 3 * 3.5 = 10.5 seconds on the curve, or to 30
							// seconds once all seven are in.
							float pushTime = ((taps.Count != 7) ? ((taps.Count + 1) * 3.5f) : 30f);
							tappables[i].GetComponent<Star>().Push((6.53465366f * pushTime * pushTime / 60f + 0.0660066f * pushTime) * timerK);
							hitStar = true;
							Play.Swoosh();
							Plus1Star();
							break;
						}
					}
				}
			}
			if (!hitStar)
			{
				// Converts the screen point to a grid cell; cells outside the grid or without an
				// island are ignored.
				int x = Mathf.FloorToInt((Input.mousePosition.x - left) / Tile.size);
				int y = Mathf.FloorToInt((Input.mousePosition.y - bottom) / Tile.size);
				if (x < size.x && y < size.y && x >= 0 && y >= 0 && isles != null && (bool)isles[x, y])
				{
					Tile t = UGetTileFromRef(ref x, ref y);
					if ((bool)t.sprite && (!t.HasNoTile()))
					{
						// Picking up resets the hold state; the first pick of the level starts
						// play and the gap timer used by Explode.
						if (t.Swappable())
						{
							Tile.selected = t;
							Tile.UP = false;
							Tile.hold = 0f;
							Tile.DELTA_ROTATION = 0;
							Tile.holdpos = t.pos;
							if (!started)
							{
								started = true;
								lastTime = Time.time;
							}
						}
						else
						{
							// Unswappable tiles only growl and shake.
							Play.Monster(t);
							iTween.ShakeRotation(t.getGameObject(), iTween.Hash("z", 5f, "time", tweenSpeed));
						}
					}
				}
			}
		}
		if ((bool)Tile.selected && (bool)Tile.selected.sprite)
		{
			// A second finger's swipe chooses the rotation direction: swipeleft ends true for a
			// counter-clockwise motion around the first finger. The step must exceed Tile.size in
			// squared pixels, e.g. more than 8 pixels when Tile.size is 64.
			if (Input.touches.Count() > 1)
			{
				if (Input.touches[1].phase == TouchPhase.Began)
				{
					swipe = false;
					lastTouch = Input.touches[1].position;
				}
				else if (Input.touches[1].phase != TouchPhase.Ended)
				{
					Vector2 touchPos = Input.touches[1].position;
					Vector2 swipeDir = touchPos - lastTouch;
					lastTouch = touchPos;
					if (swipeDir.sqrMagnitude > Tile.size)
					{
						swipe = true;
						Vector2 mainPos = Input.touches[0].position;
						if (Mathf.Abs(swipeDir.y) > Mathf.Abs(swipeDir.x))
						{
							swipeleft = ((mainPos.x <= touchPos.x) ? (swipeDir.y > 0f) : (swipeDir.y < 0f));
						}
						else
						{
							swipeleft = ((mainPos.y <= touchPos.y) ? (swipeDir.x < 0f) : (swipeDir.x > 0f));
						}
					}
				}
			}
			// Dragging with the first finger: the tile lifts only after 0.2 seconds held or once
			// the finger leaves Tile.reach, and not while a move or an unlifted rotation is
			// running.
			if (Input.touches.Count() > 0 && (Input.touches[0].phase == TouchPhase.Moved || Input.touches[0].phase == TouchPhase.Stationary))
			{
				Tile.hold += Time.deltaTime;
				Vector2 pos = Input.touches[0].position;
				if ((Tile.selected == null && Tile.IS_MOVING) || (!Tile.UP && Tile.IS_ROTATING) || (Tile.hold < 0.2f && Vector2.Distance(pos, Tile.holdpos) < Tile.reach))
				{
					return;
				}
				// On lift any running tween is stopped and rotation and infected scale are snapped
				// back so the tile follows the finger cleanly; a type 7 tile starts rotating on
				// lift unless frozen.
				if (!Tile.UP)
				{
					Play.Monster(Tile.selected);
					iTween.Stop(Tile.selected.getGameObject());
					if (Tile.selected.getTransform().rotation.z != Tile.selected.z)
					{
						Tile.selected.getTransform().rotation = Quaternion.Euler(0f, 0f, Tile.selected.z);
					}
					if (Tile.selected.Infected() && Tile.selected.getTransform().localScale != Vector3.one)
					{
						Tile.selected.getTransform().localScale = Vector3.one;
					}
					Tile.swap = null;
					Tile.IS_MOVING = true;
					Tile.selected.Highlight(Tile.UP = true);
					if (stop <= 0f && Tile.selected.getType() == 7)
					{
						Tile.Rotate(true, false);
					}
				}
				// Draws the held tile above the finger by fingeroffset, in front of the board at z
				// -1.
				Tile.selected.getTransform().position = new Vector3(pos.x, pos.y + fingeroffset, -1f);
				// A completed second-finger swipe rotates the held tile, except type 7 tiles
				// outside freeze, which rotate on their own.
				if ((stop > 0f || Tile.selected.getType() != 7) && Input.touches.Length == 2)
				{
					Touch touch = Input.touches[1];
					if (touch.phase == TouchPhase.Ended && swipe)
					{
						Tile.Rotate(swipeleft, false);
					}
				}
			}
			// Release: a left release always ends the hold; a right release counts only near the
			// pick point. With a target the tiles swap; otherwise an unlifted tile rotates in
			// place and a lifted one flies back, followed by a scan that counts no move.
			if (Input.GetMouseButtonUp(0) || (Input.GetMouseButtonUp(1) && Vector2.Distance(new Vector2(Input.mousePosition.x, Input.mousePosition.y), Tile.holdpos) < Tile.reach))
			{
				CheckSwap();
				if ((bool)Tile.swap)
				{
					Swap();
				}
				else if ((bool)Tile.selected)
				{
					if (!Tile.UP)
					{
						Tile.Rotate(false, true);
					}
					else
					{
						iTween.MoveTo(Tile.selected.getGameObject(), iTween.Hash("position", Tile.selected.pos, "time", tweenSpeed));
						InvokeScanOnCompleteNoMoves();
						Tile.selected.Highlight(false);
					}
					Tile.selected = null;
				}
			}
		}
	}
	/// <summary>
	/// Backgrounding the app mid-level opens the pause menu so the timer doesn't run on.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus)
	{
		if (!paused && !ended && started && pauseStatus)
		{
			Pause();
		}
	}
	/// <summary>
	/// In mode 3 eases the party colour a third of the way toward the current palette entry every
	/// 0.05 seconds, e.g. a channel going from 0 to 1 reads 0.333 then 0.556. In party mode the
	/// water takes that colour and the islands its inverse at half strength, e.g. red (1,0,0) gives
	/// (0.5,1,1).
	/// </summary>
	private IEnumerator EveryTwentiethSecond()
	{
		while (true)
		{
			yield return new WaitForSeconds(0.05f);
			if (current.mode == 3)
			{
				Tile.CURRENT_WILD += (((Color)Tile.WILD[Tile.WILD_IDX]) - Tile.CURRENT_WILD) / 3f;
				if (wild && ((Color)Tile.WILD[Tile.WILD_IDX]) != water.renderer.material.color)
				{
					water.renderer.material.color = Tile.CURRENT_WILD;
					if (isles != null)
					{
						Color invert = Color.white - Tile.CURRENT_WILD * 0.5f;
						invert.a = 1f;
						foreach (tk2dSprite isle in isles)
						{
							if ((bool)isle)
							{
								isle.color = invert;
							}
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Drives face regrowth for each Regen, newest first so entries can be removed in place. A new
	/// entry waits four ticks, then on the next tick without a running rotation its faceless tiles
	/// get faces in random order, ready-made smiles are broken, and the quads fade in at 0.1 alpha
	/// per tick until opaque. It also re-checks the swap target while a tile is held.
	/// </summary>
	private IEnumerator EveryTenthSecond()
	{
		while (true)
		{
			yield return new WaitForSeconds(0.1f);
			int i = regens.Count - 1;
			while (i >= 0)
			{
				Regen regen = regens[i];
				if (!regen.added)
				{
					if (regen.delay < 4)
					{
						regen.delay++;
					}
					else if (!Tile.IS_ROTATING)
					{
						bool wasSwappable = (bool)Tile.swap && UGetTileFromRef(Tile.swap).Swappable();
						// Only tiles still present and still faceless regrow, so tiles matched or
						// refilled meanwhile are skipped.
						regen.tiles = Ext.Shuffle(regen.tiles.Where((Tile t) => (bool)t.sprite && t.eyes + t.curves == 0));
						foreach (Tile t in regen.tiles)
						{
							if (infection.Count > 0)
							{
								t.getTransform().localScale = Vector3.one;
							}
							t.AddFace(true);
						}
						// Regrowth can change whether the swap target accepts a swap, so its
						// highlight is refreshed.
						if ((bool)Tile.swap && wasSwappable != UGetTileFromRef(Tile.swap).Swappable())
						{
							UGetTileFromRef(Tile.swap).Highlight(true);
						}
						// A held tile that is type 1 after regrowth is dropped back to its place.
						if ((bool)Tile.selected && (int)Tile.selected == 1)
						{
							iTween.MoveTo(Tile.selected.getGameObject(), iTween.Hash("position", Tile.selected.pos, "time", 0.375f, "delay", 0.1f));
							InvokeScanOnCompleteNoMoves();
							Tile.selected.Highlight(false);
							Tile.selected = null;
						}
						// Rescans only the regrown tiles without placing stars, so new faces don't
						// form smiles on their own.
						ScanSmiles(false, false, true, regen.tiles);
						Stack<RegenQuad> regenQuads = new Stack<RegenQuad>();
						foreach (Tile t in regen.tiles)
						{
							foreach (Quad quad in t.quads)
							{
								if ((bool)quad)
								{
									RegenQuad regenQuad = quad.sprite.GetComponent<RegenQuad>();
									regenQuad.curve = (int)quad == 1;
									regenQuad.enabled = true;
									regenQuads.Push(regenQuad);
								}
							}
						}
						regen.quads = regenQuads;
						regen.added = true;
					}
				}
				else
				{
					regen.color.a += 0.1f;
					foreach (RegenQuad regenQuad in regen.quads)
					{
						regenQuad.sprite.color = regen.color;
						if (!regenQuad.curve)
						{
							regenQuad.iris.color = regen.color;
						}
					}
					if (regen.color.a >= 1f)
					{
						foreach (RegenQuad regenQuad in regen.quads)
						{
							regenQuad.enabled = false;
						}
						regens.RemoveAt(i);
					}
				}
				i--;
			}
			if ((bool)Tile.selected && Input.GetMouseButton(0))
			{
				CheckSwap();
			}
		}
	}
	/// <summary>
	/// Every tweenSpeed seconds picks a new party palette entry, and half the time rotates a held
	/// type 7 tile that is away from its place, when nothing is tweening and not frozen.
	/// </summary>
	private IEnumerator EveryQuarterSecond()
	{
		while (true)
		{
			yield return new WaitForSeconds(tweenSpeed);
			Tile.WILD_IDX = UnityEngine.Random.Range(0, Tile.WILD.Length);
			if (started && stop <= 0f && UnityEngine.Random.Range(0, 2) == 0 && (bool)Tile.selected && iTween.Count() == 0 && Tile.selected.getType() == 7 && Tile.selected.pos != Tile.selected.getTransform().position)
			{
				Tile.Rotate(true, false);
			}
		}
	}
	/// <summary>
	/// Once a second during play: spawns tappable stars in mode 3, counts freeze seconds and the
	/// ghost bar, ends party mode, and ends the level when time runs out, no smile can be formed,
	/// or the mode's goal is out of reach. MarkVictory ends the level either way; the victory flag
	/// decides whether it shows as a win.
	/// </summary>
	private IEnumerator EverySecond()
	{
		while (true)
		{
			yield return new WaitForSeconds(1f);
			if (started && !ended)
			{
				if (current.mode == 3)
				{
					// A star appears at once when none are out before victory; otherwise with
					// chance 1 in 4, or 1 in 20 after winning.
					if ((!victory && tappables.Count == 0) || UnityEngine.Random.Range(0, (!victory) ? 4 : 20) == 0)
					{
						tappables.Add((UnityEngine.Object.Instantiate(star.gameObject) as GameObject).GetComponent<Star>());
					}
				}
				if (stop > 0f)
				{
					// totalStop counts seconds of the current freeze, reset when a new freeze
					// starts, and maxStop the longest, for goal mode 19.
					totalStop++;
					if (totalStop > maxStop)
					{
						maxStop = totalStop;
					}
				}
				if (deathelapse > 0)
				{
					deathelapse--;
				}
				if (wild)
				{
					// Party ends only when its time is up and no tile is held or rotating; the
					// board visuals are restored, every tile's faces are corrected and regrown in
					// random order, and a non-scoring scan breaks any smiles this creates.
					if (Tile.selected == null && multiplier <= 0f && !Tile.IS_ROTATING)
					{
						water.renderer.material.mainTexture = TA_water[0];
						water.renderer.material.color = Color.white;
						wild = false;
						foreach (tk2dSprite isle in isles)
						{
							if ((bool)isle)
							{
								isle.color = Color.white;
							}
						}
						IEnumerable<Tile> change = Ext.Shuffle(tiles.Where((Tile t) => !t.HasNoTile()));
						foreach (Tile t in change)
						{
							t.Correct(false);
						}
						foreach (Tile t in change)
						{
							t.AddFace(false);
						}
						ScanSmiles(false, false, true, change);
					}
				}
				else if (!ended && started && !autoface)
				{
					// Dead-board check, run only when no regrowth is pending. The first test
					// counts swappable, uncrossed tiles by whether they have two eyes, two curves
					// or both, and passes on two 'both' tiles or one eye tile plus one curve tile.
					if (regens.Count == 0)
					{
						IEnumerable<Tile> chainys = tiles.Where((Tile t) => (int)t == 1);
						IEnumerable<Tile> helpful = tiles.Where((Tile t) => (!t.HasNoTile()) && t.Swappable());
						bool pass = false;
						int chkEyes = 0;
						int chkCurs = 0;
						int chkEith = 0;
						foreach (Tile t in helpful)
						{
							if (t.crossed == -1)
							{
								if (t.eyes == 2 && t.curves == 2)
								{
									chkEith++;
								}
								else if (t.eyes >= 2)
								{
									chkEyes++;
								}
								else if (t.curves >= 2)
								{
									chkCurs++;
								}
								if (chkEith >= 2 || (chkEyes >= 1 && chkCurs >= 1))
								{
									pass = true;
									break;
								}
							}
						}
						if (!pass)
						{
							// Otherwise one 'both' tile may stand in as the curve tile: e.g.
							// chkCurs 0, chkEith 1, chkEyes 1 passes, while chkEith 1 alone fails
							// because the decrement uses it up.
							pass = (chkCurs > 0 || --chkEith >= 0) && chkEyes + chkEith > 0;
						}
						// If swappable tiles exist but can't pass alone, type 1 tiles are checked
						// using only the quads on sides that face a swappable, non-type-13
						// neighbour.
						if (!pass && chkCurs + chkEyes + chkEith > 0)
						{
							foreach (Tile t in chainys)
							{
								if (t.crossed == -1)
								{
									// -1 marks a quad that isn't reachable; value 1 counts as a
									// curve and 0 as an eye.
									int[,] tQuads = new int[2, 2] { {-1, -1}, {-1, -1} };
									int tCurves = 0;
									int tEyes = 0;
									foreach (Idx2 dir in adjacent)
									{
										Tile neighbour = GetTileFromRef(t.refidx + dir);
										if ((bool)neighbour && (int)neighbour != 13 && neighbour.Swappable())
										{
											// dir.x + dir.y * 2 gives each offset its own key:
											// (-1,0) is -1, (0,-1) is -2, (0,1) is 2 and (1,0) is
											// 1; each keeps the pair of quads listed under its
											// case.
											switch (dir.x + dir.y * 2)
											{
											case -2:
												tQuads[0, 1] = (int)t.quads[0, 1];
												tQuads[1, 1] = (int)t.quads[1, 1];
												break;
											case -1:
												tQuads[0, 0] = (int)t.quads[0, 0];
												tQuads[0, 1] = (int)t.quads[0, 1];
												break;
											case 1:
												tQuads[1, 0] = (int)t.quads[1, 0];
												tQuads[1, 1] = (int)t.quads[1, 1];
												break;
											case 2:
												tQuads[0, 0] = (int)t.quads[0, 0];
												tQuads[1, 0] = (int)t.quads[1, 0];
												break;
											}
										}
									}
									foreach (int quad in tQuads)
									{
										if (quad == 1)
										{
											tCurves++;
										}
										else if (quad == 0)
										{
											tEyes++;
										}
									}
									// Two reachable curves with two reachable eyes count as 'both'
									// when [0,0] and [1,1] differ; two curves alone count only if
									// there are more than two or both diagonals differ, and with
									// fewer curves the eyes are judged the same way.
									if (tCurves >= 2)
									{
										if (tEyes >= 2)
										{
											if (tQuads[0, 0] != tQuads[1, 1])
											{
												chkEith++;
											}
										}
										else if (tCurves > 2 || (tQuads[0, 0] != tQuads[1, 1] && tQuads[1, 0] != tQuads[0, 1]))
										{
											chkCurs++;
										}
									}
									else if (tEyes > 2 || (tEyes == 2 && tQuads[0, 0] != tQuads[1, 1] && tQuads[1, 0] != tQuads[0, 1]))
									{
										chkEyes++;
									}
									if (chkEith >= 2 || (chkEyes >= 1 && chkCurs >= 1))
									{
										pass = true;
										break;
									}
								}
							}
							if (!pass)
							{
								pass = (chkCurs > 0 || --chkEith >= 0) && chkEyes + chkEith > 0;
							}
						}
						// Second test with other thresholds: swappable tiles are sorted by their
						// crossed value and corner parity, passing on three 'both' tiles or one
						// curve tile plus two eye tiles.
						if (!pass)
						{
							chkEith = (chkCurs = (chkEyes = 0));
							foreach (Tile t in helpful)
							{
								if (t.crossed == 2)
								{
									chkEith++;
								}
								else
								{
									// A tile is a corner when it has an odd number of curves, or
									// two curves with crossed equal to 1.
									bool corner = t.curves % 2 == 1 || (t.curves == 2 && t.crossed == 1);
									if (t.eyes > 0)
									{
										if (corner)
										{
											chkEith++;
										}
										else
										{
											chkEyes++;
										}
									}
									else if (corner)
									{
										chkCurs++;
									}
								}
								if (chkEith >= 3 || (chkCurs >= 1 && chkEyes >= 2))
								{
									pass = true;
									break;
								}
							}
						}
						// The same second test for type 1 tiles, with crossed worked out from the
						// reachable quads.
						if (!pass && chkCurs + chkEith + chkEyes > 0)
						{
							foreach (Tile t in chainys)
							{
								int[,] tQuads = new int[2, 2] { {-1, -1}, {-1, -1} };
								int tCurves = 0;
								int tEyes = 0;
								foreach (Idx2 dir in adjacent)
								{
									Tile neighbour = GetTileFromRef(t.refidx + dir);
									if ((bool)neighbour && (int)neighbour != 13 && neighbour.Swappable())
									{
										switch (dir.x + dir.y * 2)
										{
										case -2:
											tQuads[0, 1] = (int)t.quads[0, 1];
											tQuads[1, 1] = (int)t.quads[1, 1];
											break;
										case -1:
											tQuads[0, 0] = (int)t.quads[0, 0];
											tQuads[0, 1] = (int)t.quads[0, 1];
											break;
										case 1:
											tQuads[1, 0] = (int)t.quads[1, 0];
											tQuads[1, 1] = (int)t.quads[1, 1];
											break;
										case 2:
											tQuads[0, 0] = (int)t.quads[0, 0];
											tQuads[1, 0] = (int)t.quads[1, 0];
											break;
										}
									}
								}
								foreach (int quad in tQuads)
								{
									if (quad == 1)
									{
										tCurves++;
									}
									else if (quad == 0)
									{
										tEyes++;
									}
								}
								// Crossed is -1 unless a diagonal pair matches; then two curves
								// give 2 with two eyes and 1 without, two eyes alone give 0,
								// anything else -1.
								int tCrossed = (tQuads[0, 0] == tQuads[1, 1] || tQuads[1, 0] == tQuads[0, 1]) ? ((tCurves != 2) ? ((tEyes != 2) ? (-1) : 0) : ((tEyes == 2) ? 2 : 1)) : (-1);
								if (tCrossed == 2)
								{
									chkEith++;
								}
								else
								{
									bool corner = tCurves % 2 == 1 || (tCurves == 2 && tCrossed == 1);
									if (t.eyes > 0)
									{
										if (corner)
										{
											chkEith++;
										}
										else
										{
											chkEyes++;
										}
									}
									else if (corner)
									{
										chkCurs++;
									}
								}
								if (chkEith >= 3 || (chkCurs >= 1 && chkEyes >= 2))
								{
									pass = true;
									break;
								}
							}
						}
						// Still no pass: with no curve tile one 'both' tile is spent as the curve,
						// or the level ends; it also ends when fewer than two eye-capable tiles
						// remain.
						if (!pass)
						{
							if (!(chkCurs >= 1))
							{
								if (chkEith > 0)
								{
									chkEith--;
								}
								else
								{
									MarkVictory();
								}
							}
							if (!ended && chkEyes + chkEith < 2)
							{
								MarkVictory();
							}
						}
					}
					if (ended)
					{
						continue;
					}
					// Time is up only when not frozen.
					if (time <= 0f && stop <= 0f)
					{
						MarkVictory();
					}
					else if ((!victory))
					{
						// Goal out of reach: in mode 1 when type 9 and 11 tiles don't appear
						// during play and the bombs left plus those already counted can't reach
						// the goal; in mode 2 the same with type 1 tiles; in modes 4 and 5 when no
						// bombs remain, none can appear, and a type 4 infected tile exists.
						if (current.mode == 1 && !Ext.In(9, current.during) && !Ext.In(11, current.during) && bombs.Count + types[9] < current.goal)
						{
							MarkVictory();
						}
						else if (current.mode == 2 && !Ext.In(1, current.during))
						{
							int locks = 0;
							foreach (Tile t in tiles)
							{
								if (t.type == 1)
								{
									locks++;
								}
							}
							if (locks + types[1] < current.goal)
							{
								MarkVictory();
							}
						}
						else if (Ext.In(current.mode, new int[] { 4, 5 }) && bombs.Count == 0 && !Ext.In(9, current.during) && !Ext.In(11, current.during) && infection.Exists((Tile t) => (int)t == 4))
						{
							MarkVictory();
						}
					}
				}
				// Counts seconds spent under 7 seconds left, for goal mode 16.
				if (time < 7f)
				{
					redtime++;
				}
			}
		}
	}
	/// <summary>
	/// Adds the HUD row size and points the stars camera at the texture for the current
	/// orientation.
	/// </summary>
	protected override void GetSizes()
	{
		base.GetSizes();
		fraction = new Vector2(Screen.width, Screen.height * 0.1f);
		starsCamInst.targetTexture = ((!portrait) ? stars_lan : stars_por);
	}
	/// <summary>
	/// Draws a bar of five cells, each 0.162 of area: a left cap, three middles and a right cap;
	/// topmod shifts it down by that fraction of area.
	/// </summary>
	private void DrawLongBar(ref float area, float topmod)
	{
		Rect barRect = new Rect(0f, area * topmod, Mathf.Round(area * 0.162f), Mathf.Round(area * 0.162f));
		for (int i = 0; i < 5; i++)
		{
			GUI.Box(barRect, TA_goal[(i == 0) ? 4 : ((i == 4) ? 6 : 5)], center_st);
			barRect.x += barRect.width;
		}
	}
	/// <summary>
	/// Pause and Unpause keep paused, timeScale and iTween in step; Escape in Update toggles the
	/// same three.
	/// </summary>
	private void Pause()
	{
		paused = true;
		Time.timeScale = 0f;
		iTween.Pause();
	}
	private void Unpause()
	{
		paused = false;
		Time.timeScale = 1f;
		iTween.Resume();
	}
	/// <summary>
	/// Plays out a skip: spends one skip, advances Player.max[0], saves a score of 0 and drops
	/// tutorials. After all tweens finish, every tile in random order gets two curves and two eyes
	/// and is exploded with argument 2, 0.05 to 0.2 seconds apart, then after 2 seconds the game
	/// moves on.
	/// </summary>
	private IEnumerator AutoFace()
	{
		Player.max[0]++;
		Player.scores[level] = 0;
		PlayerPrefs.SetInt(levelId, 0);
		PlayerPrefs.SetInt("SK", Player.skips = Player.skips - 1);
		PlayerPrefs.Save();
		Tutorial.hasTutorial = false;
		autoface = true;
		while (iTween.Count() > 0)
		{
			yield return new WaitForSeconds(0.05f);
		}
		IEnumerable<Tile> affected = Ext.Shuffle(tiles.Where((Tile t) => !t.HasNoTile()));
		foreach (Tile tile in affected)
		{
			for (int i = 0; i < 2; i++)
			{
				for (int j = 0; j < 2; j++)
				{
					// Missing quads are created and hidden ones shown again, so all four exist
					// before being set.
					if (!(bool)tile[i, j])
					{
						if (!(bool)tile[i, j].sprite)
						{
							tile[i, j].Set(ref i, ref j);
						}
						else
						{
							tile[i, j].sprite.gameObject.active = true;
						}
					}
				}
			}
			tile[0, 0].SetCurveTemp(2, 180);
			tile[1, 0].SetCurveTemp(1, 270);
			tile[0, 0].id = (tile[1, 0].id = 1);
			tile[0, 1].id = (tile[1, 1].id = 0);
			tile.SetCurves();
			tile.SetEyes();
			tile.Explode(2);
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.05f, 0.2f));
		}
		yield return new WaitForSeconds(2f);
		DetermineWhatToDoNext();
	}
	private void DetermineWhatToDoNext()
	{
		// Mixed level 15 requires the deluxe purchase; tutorial level ids load their tutorial
		// scene, 'T' plus the index; anything else resets into the next level.
		if (mixed && Level.idx == 15 && !Player.deluxe)
		{
			LoadScene("BuyDX");
		}
		else if (mixed && Ext.In(Level.idx, Level.tutorialIds))
		{
			Tutorial.fromHome = false;
			LoadScene("T" + Level.idx);
		}
		else
		{
			NextLevel();
		}
	}
	/// <summary>
	/// Removes a tile from every regrowth entry and, once that entry's quads are fading, drops the
	/// tile's quads too. Both filters are deferred LINQ queries that run when the entry is next
	/// enumerated, capturing t and this call's quads array.
	/// </summary>
	public void RemoveTileFromRegens(Tile t)
	{
		foreach (Regen regen in regens)
		{
			regen.tiles = regen.tiles.Where((Tile x) => x != t);
			if (regen.added)
			{
				tk2dSprite[] quads = new tk2dSprite[4];
				int index = 0;
				foreach (Quad quad in t.quads)
				{
					quads[index++] = quad.sprite;
				}
				regen.quads = regen.quads.Where((RegenQuad x) => !Ext.In(x.sprite, quads));
			}
		}
	}
	/// <summary>
	/// Loads HUD textures in stages with short waits, each stage sliding its part in with a swoosh:
	/// timer textures and the timer row, mode-specific timer pieces, the goal row, then on the
	/// first run only the menu textures and the pause button.
	/// </summary>
	private IEnumerator LoadGUI()
	{
		yield return new WaitForSeconds((!mixed || Level.idx >= 3) ? 1.25f : 0.5f);
		TA_timerFront = new Texture2D[5];
		for (int i = 0; i < 5; i++)
		{
			TA_timerFront[i] = Resources.Load("Timer/TF_" + i) as Texture2D;
		}
		yield return new WaitForSeconds(tweenSpeed);
		TA_timer = new Texture2D[9];
		for (int i = 0; i < 3; i++)
		{
			TA_timer[i] = Resources.Load("Timer/TB_" + i) as Texture2D;
		}
		Play.Swoosh();
		iTween.ValueTo(base.gameObject, iTween.Hash("from", 1f, "to", 0f, "easetype", iTween.EaseType.easeOutElastic, "onupdate", (Action<object>)delegate(object newVal)
		{
			guiPercents[0] = (float)newVal;
		}));
		yield return new WaitForSeconds(0.125f);
		LoadGUITimer();
		yield return new WaitForSeconds(0.125f);
		// LoadGUIGoals returns true only when it loads the goal background, which happens once, so
		// menu textures load once.
		if (LoadGUIGoals())
		{
			yield return new WaitForSeconds(tweenSpeed);
			TA_menu = new Texture2D[12];
			for (int i = 0; i < 6; i++)
			{
				TA_menu[i] = Resources.Load("Menu/M_" + i) as Texture2D;
			}
			Play.Swoosh();
			iTween.ValueTo(base.gameObject, iTween.Hash("from", 1f, "to", 0f, "easetype", iTween.EaseType.easeOutElastic, "onupdate", (Action<object>)delegate(object newVal)
			{
				guiPercents[2] = (float)newVal;
			}));
			yield return new WaitForSeconds(tweenSpeed);
			for (int i = 5; i < 12; i++)
			{
				TA_menu[i] = Resources.Load("Menu/M_" + i) as Texture2D;
			}
		}
	}
	/// <summary>
	/// Mode 3 needs the star marker; levels with type 5 tiles at start or during play need the
	/// frozen timer pieces 3 to 7. Later levels reuse TA_timer and only add to it.
	/// </summary>
	private void LoadGUITimer()
	{
		if (current.mode == 3)
		{
			TA_timer[8] = Resources.Load("Timer/TB_8") as Texture2D;
		}
		else if (TypeInStart(5) || Ext.In(5, current.during))
		{
			for (int i = 3; i < 8; i++)
			{
				TA_timer[i] = Resources.Load("Timer/TB_" + i) as Texture2D;
			}
		}
	}
	/// <summary>
	/// Loads the mode's goal icon (mode modulo 6) when none is loaded or its name differs, sliding
	/// the goal row in; returns true only on the first load of the background.
	/// </summary>
	private bool LoadGUIGoals()
	{
		string text = "Goals/G_" + current.mode % 6;
		if (goaltex == null || !goaltex.name.Equals(text))
		{
			goaltex = Resources.Load(text) as Texture2D;
			Play.Swoosh();
			iTween.ValueTo(base.gameObject, iTween.Hash("from", 1f, "to", 0f, "easetype", iTween.EaseType.easeOutElastic, "onupdate", (Action<object>)delegate(object newVal)
			{
				guiPercents[1] = (float)newVal;
			}));
		}
		if (goalbgtex == null)
		{
			goalbgtex = Resources.Load("Goals/G_BG") as Texture2D;
			return true;
		}
		return false;
	}
	/// <summary>
	/// Loads the nine result-panel textures; MarkVictory calls it before the panel appears.
	/// </summary>
	public void LoadGUIWin()
	{
		TA_win = new Texture2D[9];
		for (int i = 0; i < 9; i++)
		{
			TA_win[i] = Resources.Load("Menu/W_" + i) as Texture2D;
		}
	}
	/// <summary>
	/// Whether any cell of the level's starting layout has the given type.
	/// </summary>
	private bool TypeInStart(int type)
	{
		for (int x = 0; x < size.x; x++)
		{
			for (int y = 0; y < size.y; y++)
			{
				if (current.types[x, y] == type)
				{
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Resets the board for the next level and, when it ended, collapses the result panel; Shrunken
	/// then calls NewLevel because the level ended or was skipped.
	/// </summary>
	private void NextLevel()
	{
		Tutorial.hasTutorial = false;
		Reset();
		if (ended)
		{
			iTween.ValueTo(base.gameObject, iTween.Hash("from", 1f, "to", 0f, "easetype", iTween.EaseType.easeOutElastic, "onupdate", (Action<object>)delegate(object newVal)
			{
				scorePercents[11] = (float)newVal;
			}));
		}
	}
	/// <summary>
	/// Sets the level keys and title, clears stats, loads intro and goal textures and reloads HUD
	/// pieces already shown. level is zero-based: Level.idx 5 in mixed mode gives level 4, save key
	/// 'L4' and title 'Level 5'.
	/// </summary>
	protected override void NewLevel()
	{
		base.NewLevel();
		level = ((!mixed) ? (Level.puzzleidx - 1) : (Level.idx - 1));
		levelId = ((!mixed) ? "P" : "L") + level;
		vLevelId = ((!mixed) ? " Puzzle " : "Level ") + (level + 1);
		SetDefaults();
		// Modes 3 and 6 show the shake image and share intro texture 0.
		if ((hasExtraIntro = Ext.In(current.mode, new int[] { 3, 6 })) && !Image.shake)
		{
			Image.shake = Resources.Load("Menu/SHK") as Texture2D;
		}
		intromain = Resources.Load("Goals/INTRO_" + ((!hasExtraIntro) ? current.mode : 0)) as Texture2D;
		goalInfo = new string[current.goals.Length];
		for (int i = 0; i < current.goals.Length; i++)
		{
			goalInfo[i] = GetGoalInfo(current.goals[i]);
		}
		if (goaltex != null)
		{
			goaltex = null;
			LoadGUIGoals();
		}
		if (TA_timer != null)
		{
			LoadGUITimer();
		}
		puzzleUnlocked = false;
		// Timed from the ninth level on.
		timed = level >= 8;
	}
	/// <summary>
	/// Clears all per-run stats, restores saved goal stars and refills the timer: 30 seconds, or 10
	/// in mode 6.
	/// </summary>
	public void SetDefaults()
	{
		paused = (autoface = false);
		victory = (ended = (Tile.IS_ROTATING = (Tile.IS_MOVING = false)));
		taps = new List<float>();
		exploWh = (exploTi = (dangerTi = (deathelapse = (infects = (roygbCount = (partyCount = 0))))));
		spawnidx = (poofs = (rotations = (moves = (spoToNas = (redtime = (guiClicked = (missedStars = (closeCalls = (highSpread = (highCombo = (score = (curves = (eyes = (blanks = (smiles = 0)))))))))))))));
		multiplier = (death = (totalMulti = (maxMulti = (totalStop = (maxStop = (biggestGap = 0f))))));
		swapDistances = new int[5];
		scors = new int[2];
		goals = new bool[2];
		old = new bool[3];
		int saved;
		// The saved value is a bitmask: bit 1 the main goal, bits 2 and 4 the secondary goals,
		// e.g. 5 marks the main goal and the second secondary goal.
		if (PlayerPrefs.HasKey(levelId) && (saved = PlayerPrefs.GetInt(levelId)) > 0)
		{
			if ((saved & 1) > 0)
			{
				old[0] = true;
			}
			if ((saved & 2) > 0)
			{
				old[1] = true;
			}
			if ((saved & 4) > 0)
			{
				old[2] = true;
			}
		}
		types = new int[12];
		faces = new int[3];
		maxtime = ((current.mode != 6) ? 30 : 10);
		lowTime = (time = maxtime);
	}
	/// <summary>
	/// Tears down the running board: stops every tween, drops selection, party, freeze, stars,
	/// bombs, infection and regrowth, reparents tiles under iparent and shrinks it to nothing while
	/// spinning; Shrunken finishes the rebuild. introStep -1 marks a reset in progress, so repeat
	/// calls do nothing.
	/// </summary>
	public void Reset()
	{
		if (introStep == -1)
		{
			return;
		}
		iTween.Stop();
		Tile.selected = null;
		if ((bool)selectorinst)
		{
			selectorinst.gameObject.active = false;
		}
		resetCount++;
		if (wild)
		{
			wild = false;
			water.renderer.material.mainTexture = TA_water[0];
			water.renderer.material.color = Color.white;
		}
		if (stop > 0f)
		{
			stop = 0f;
			water.renderer.material.mainTexture = TA_water[0];
			water.renderer.material.SetFloat("_WiggleStrength", 0.05f);
		}
		if (goalInfoPercent != 0f)
		{
			CancelInvoke("HideGoalInfoPercent");
			goalInfoPercent = 0f;
		}
		introStep = -1;
		foreach (Star tappable in tappables)
		{
			if ((bool)tappable)
			{
				UnityEngine.Object.Destroy(tappable.gameObject);
			}
		}
		tappables.Clear();
		bombs.Clear();
		infection.Clear();
		regens.Clear();
		Tile.UP = (started = (starsCamInst.gameObject.active = false));
		if ((bool)snowinst)
		{
			UnityEngine.Object.Destroy(snowinst);
		}
		foreach (Tile tile in tiles)
		{
			if ((bool)tile.sprite)
			{
				tile.getTransform().parent = iparent;
			}
		}
		iTween.ScaleTo(iparent.gameObject, Vector3.zero, 1f);
		iTween.PunchRotation(iparent.gameObject, iTween.Hash("z", UnityEngine.Random.Range(10f, 180f), "oncomplete", "Shrunken", "oncompletetarget", base.gameObject));
	}
	/// <summary>
	/// Scans each cell with its right, upper and upper-right neighbours: pairs across a shared
	/// edge, and three- or four-tile faces around the shared corner outside party mode. With
	/// placestar the found tiles explode and the world advances a step; without, found smiles are
	/// broken by reworking weak tiles and rescanning, and the method returns before any scoring.
	/// </summary>
	public void ScanSmiles(bool placestar = true, bool move = true, bool firstPass = true, IEnumerable<Tile> change = null)
	{
		List<Tile> found = new List<Tile>();
		poofs = 0;
		for (int x = 0; x < size.x; x++)
		{
			for (int y = 0; y < size.y; y++)
			{
				Tile tile = UGetTileFromRef(ref x, ref y);
				Tile above = GetTileFromRef(x, y + 1);
				Tile right = GetTileFromRef(x + 1, y);
				Tile aboveRight = GetTileFromRef(x + 1, y + 1);
				if (right != null)
				{
					// Horizontal pair: a quad rotated 270 on one side with two id 0 quads on the
					// other, or a quad rotated 180 with the ids on the opposite side.
					if ((IsSpriteRotation(right[0, 0], 270) && IsSpriteId(tile[1, 0], 0) && IsSpriteId(tile[1, 1], 0)) || (IsSpriteRotation(tile[1, 0], 180) && IsSpriteId(right[0, 0], 0) && IsSpriteId(right[0, 1], 0)))
					{
						found.AddRange(PlaceStar(new Tile[2] { tile, right }, placestar, (!placestar) ? null : new Quad[4] { tile[1, 0], tile[1, 1], right[0, 1], right[0, 0] }));
					}
				}
				if (above != null)
				{
					if ((IsSpriteRotation(above[0, 0], 90) && IsSpriteId(tile[0, 1], 0) && IsSpriteId(tile[1, 1], 0)) || (IsSpriteRotation(tile[0, 1], 180) && IsSpriteId(above[0, 0], 0) && IsSpriteId(above[1, 0], 0)))
					{
						found.AddRange(PlaceStar(new Tile[2] { tile, above }, placestar, (!placestar) ? null : new Quad[4] { tile[0, 1], tile[1, 1], above[0, 0], above[1, 0] }));
					}
				}
				if (wild || right == null || above == null)
				{
					continue;
				}
				// Corner faces use the four quads around the shared corner, tile[1,1], right[0,1],
				// above[1,0] and aboveRight[0,0]; a three-tile face needs two id 0 quads and a
				// third at the matching rotation, a four-tile face two of each.
				if (IsSpriteId(aboveRight[0, 0], 0) && IsSpriteId(tile[1, 1], 0))
				{
					if (IsSpriteRotation(above[1, 0], 90))
					{
						found.AddRange(PlaceStar(new Tile[3] { tile, aboveRight, above }, placestar, (!placestar) ? null : new Quad[3] { tile[1, 1], aboveRight[0, 0], above[1, 0] }));
					}
					if (IsSpriteRotation(right[0, 1], 270))
					{
						found.AddRange(PlaceStar(new Tile[3] { tile, aboveRight, right }, placestar, (!placestar) ? null : new Quad[3] { tile[1, 1], aboveRight[0, 0], right[0, 1] }));
					}
					continue;
				}
				if (IsSpriteId(above[1, 0], 0) && IsSpriteId(right[0, 1], 0))
				{
					if (IsSpriteRotation(tile[1, 1], 180))
					{
						found.AddRange(PlaceStar(new Tile[3] { above, right, tile }, placestar, (!placestar) ? null : new Quad[3] { tile[1, 1], above[1, 0], right[0, 1] }));
					}
					if (IsSpriteRotation(aboveRight[0, 0], 0))
					{
						found.AddRange(PlaceStar(new Tile[3] { above, right, aboveRight }, placestar, (!placestar) ? null : new Quad[3] { right[0, 1], above[1, 0], aboveRight[0, 0] }));
					}
					continue;
				}
				if (IsSpriteId(tile[1, 1], 0) && IsSpriteRotation(aboveRight[0, 0], 0))
				{
					if ((IsSpriteId(right[0, 1], 0) && IsSpriteRotation(above[1, 0], 90)) || (IsSpriteId(above[1, 0], 0) && IsSpriteRotation(right[0, 1], 270)))
					{
						found.AddRange(PlaceStar(new Tile[4] { tile, right, above, aboveRight }, placestar, (!placestar) ? null : new Quad[4] { tile[1, 1], right[0, 1], above[1, 0], aboveRight[0, 0] }));
					}
				}
				else if (IsSpriteId(aboveRight[0, 0], 0) && IsSpriteRotation(tile[1, 1], 180) && ((IsSpriteId(above[1, 0], 0) && IsSpriteRotation(right[0, 1], 270)) || (IsSpriteId(right[0, 1], 0) && IsSpriteRotation(above[1, 0], 90))))
				{
					found.AddRange(PlaceStar(new Tile[4] { tile, right, above, aboveRight }, placestar, (!placestar) ? null : new Quad[4] { tile[1, 1], right[0, 1], above[1, 0], aboveRight[0, 0] }));
				}
			}
		}
		if (found.Count > 0)
		{
			if (!placestar)
			{
				// Only tiles in both the changed set and the found smiles, with force at most 4,
				// are reworked; a null changed set means all found tiles.
				IEnumerable<Tile> rewrite = ((change == null) ? found : change.Intersect(found));
				IEnumerable<Tile> weak = Ext.Shuffle(rewrite.Where((Tile t) => t.force <= 4));
				if (weak.Any())
				{
					foreach (Tile tile in weak)
					{
						tile.Correct(false);
					}
					foreach (Tile tile in weak)
					{
						tile.AddFace(false);
					}
					// Recurses with firstPass false on the reworked tiles until no weak tile
					// remains in a smile.
					ScanSmiles(false, false, false, weak);
				}
			}
			else
			{
				Explode(found.Distinct());
			}
		}
		if (placestar)
		{
			if (move)
			{
				moves++;
			}
		}
		else
		{
			return;
		}
		// The world advances after a real move, or after every third rotation when the last one
		// turned the tile.
		if (firstPass && (move || (rotations % 3 == 0 && Tile.DELTA_ROTATION != 0)))
		{
			if (wild)
			{
				// Party mode instead spins up to eight random tiles and scans again after
				// tweenSpeed.
				IEnumerable<Tile> spin = Ext.Shuffle(tiles.Where((Tile t) => !t.HasNoTile())).Take(8);
				Tile.IS_ROTATING = true;
				foreach (Tile tile in spin)
				{
					Tile.selected = tile;
					Tile.Rotate(UnityEngine.Random.Range(0, 2) == 0, false);
				}
				Tile.selected = null;
				Invoke("ScanOnCompleteWild", tweenSpeed);
			}
			else if (stop <= 0f)
			{
				int onetime = 0;
				// Bombs at timer 1 go off: the blast prefab plays for the first two and every
				// fourth after, each explodes its four neighbours except other type 9 tiles also
				// at timer 1, and any held tile is dropped. The list can shrink meanwhile, so
				// indices past its end are skipped.
				if (dangerTi > 0)
				{
					for (int i = bombs.Count - 1; i >= 0; i--)
					{
						if (i >= bombs.Count)
						{
							continue;
						}
						Tile bomb = bombs[i];
						if (bomb.timer == 1)
						{
							if (++onetime <= 2 || onetime % 4 == 0)
							{
								if (!explosion)
								{
									explosion = Resources.Load("Prefabs/Explosion") as GameObject;
								}
								UnityEngine.Object.Instantiate(explosion, SetZ(bomb.pos, -25f), Quaternion.identity);
								if (onetime == 1)
								{
									Play.Explosion();
								}
							}
							dangerTi--;
							bomb.Explode(1);
							foreach (Idx2 dir in adjacent)
							{
								Tile neighbour = GetTileFromRef(bomb.refidx + dir);
								if ((bool)Tile.selected)
								{
									if ((bool)Tile.swap)
									{
										if (bomb.idx.Equals(Tile.swap))
										{
											UGetTileFromRef(Tile.swap).Highlight(false);
											Tile.swap = null;
										}
									}
									else
									{
										Tile.selected.Highlight(false);
									}
									Tile.selected = null;
								}
								if ((bool)neighbour && (!neighbour.HasNoTile()) && ((int)neighbour != 9 || neighbour.timer != 1))
								{
									neighbour.Explode(1);
								}
							}
						}
					}
				}
				// Then every bomb ticks down; one reaching 1 is counted in dangerTi and goes off
				// on the next advancing scan. Shakes grow as the timer falls, 100 * (5 - timer),
				// e.g. 200 at 3, but only some bombs shake while many tweens run.
				for (int i = bombs.Count - 1; i >= 0; i--)
				{
					if (i >= bombs.Count)
					{
						continue;
					}
					Tile bomb = bombs[i];
					if ((bomb.timer -= 1) == 1)
					{
						dangerTi++;
					}
					if (iTween.Count() < 4 || i % 3 == 0)
					{
						iTween.Stop(bomb.getGameObject());
						bomb.getTransform().rotation = Quaternion.Euler(0f, 0f, bomb.z);
						iTween.ShakeRotation(bomb.getGameObject(), iTween.Hash("z", 100f * (5 - bomb.timer), "time", tweenSpeed));
					}
					bomb.sprite.spriteId = 21 + bomb.type - bomb.timer;
					bomb.SetEyes();
				}
				// Infection spreads from each infected tile: type 4 tiles always try, others one
				// time in three. A direction is redrawn until it lands on the grid, and up to
				// seven tries look for a cell with a tile; spread is skipped onto infected tiles
				// or tiles matched this scan, and from faceless sources.
				for (int i = infection.Count - 1; i >= 0; i--)
				{
					if (i >= infection.Count)
					{
						continue;
					}
					Tile infected = infection[i];
					if ((int)infected != 4 && UnityEngine.Random.Range(0, 3) != 0)
					{
						continue;
					}
					int tries = 0;
					Tile target;
					do
					{
						do
						{
							Idx2 dir = (((int)infected != 4) ? adjacent[UnityEngine.Random.Range(0, adjacent.Length)] : multidir[UnityEngine.Random.Range(0, multidir.Length)]);
							target = GetTileFromRef(infected.refidx + dir);
						}
						while (!(bool)target);
						if (!target.HasNoTile())
						{
							break;
						}
						tries++;
					}
					while (tries <= 6);
					if (tries > 6 || target.Infected() || found.Contains(target) || infected.curves + infected.eyes == 0)
					{
						continue;
					}
					infects++;
					// Infected type 9 tiles leave the bomb list; type 6 becomes type 4, anything
					// else type 3.
					if ((int)target == 9)
					{
						bombs.Remove(target);
					}
					if ((int)target == 6)
					{
						spoToNas++;
						target.SetType(4, false);
					}
					else
					{
						target.SetType(3, false);
					}
					iTween.ShakeScale(target.getGameObject(), iTween.Hash("x", 0.5f, "y", 0.5f, "time", tweenSpeed));
					Play.Cough();
					if (!virus)
					{
						virus = Resources.Load("Prefabs/Virus") as GameObject;
					}
					UnityEngine.Object.Instantiate(virus, SetZ(target.pos, -25f), Quaternion.identity);
				}
				if (infection.Count > highSpread)
				{
					highSpread = infection.Count;
				}
			}
		}
		GoalComplete();
	}
	/// <summary>
	/// Sets score from the mode, then latches victory when it reaches the goal and judges secondary
	/// goals; on a goal of 0 only equality counts. Modes 4 and 5 score negatively, so a goal of -2
	/// is met once at most two remain. Returns victory.
	/// </summary>
	public bool GoalComplete()
	{
		switch (current.mode)
		{
		case 0:
		case 6:
			score = smiles;
			break;
		case 1:
			score = types[9];
			break;
		case 2:
			score = types[1];
			break;
		case 3:
			score = types[10];
			break;
		case 4:
			score = -infection.Count;
			break;
		case 5:
			score = -(current.size.size() - blanks);
			break;
		default:
			score = smiles;
			break;
		}
		if (!victory && ((current.goal == 0) ? (score == current.goal) : (score >= current.goal)))
		{
			victory = true;
			Play.Success();
			goalSummaries = new string[current.goals.Length];
			for (int i = 0; i < current.goals.Length; i++)
			{
				goalSummaries[i] = GetGoalSummary(current.goals[i]);
			}
			// Goals marked reach are judged once at the moment of victory; the others keep being
			// judged on each later call until they become true.
			for (int i = 1; i < current.goals.Length; i++)
			{
				int oldidx = i - 1;
				int count = current.goals[i].count;
				if (!current.goals[i].reach)
				{
					continue;
				}
				scors[oldidx] = GetSecondaryScore(current.goals[i]);
				if (goals[oldidx])
				{
					continue;
				}
				switch (current.goals[i].type)
				{
				case 1:
					goals[oldidx] = scors[oldidx] >= count;
					break;
				case 2:
					goals[oldidx] = scors[oldidx] <= count;
					break;
				case 3:
					goals[oldidx] = scors[oldidx] == 0;
					break;
				case 0:
					goals[oldidx] = scors[oldidx] == count;
					break;
				case 4:
					goals[oldidx] = scors[oldidx] > count;
					break;
				}
			}
			// Levels below index 3 end as soon as they are won.
			if (Level.idx < 3)
			{
				MarkVictory();
			}
		}
		if (victory)
		{
			// Restarts the finish arrow's elastic pop on every call after victory.
			finishBtnPercent = 0f;
			iTween.ValueTo(base.gameObject, iTween.Hash("from", 0f, "to", 1f, "onupdate", "SetFinishBtnPercent", "easetype", iTween.EaseType.easeOutElastic));
			for (int i = 1; i < current.goals.Length; i++)
			{
				int oldidx = i - 1;
				int count = current.goals[i].count;
				if (current.goals[i].reach)
				{
					continue;
				}
				scors[oldidx] = GetSecondaryScore(current.goals[i]);
				if (goals[oldidx])
				{
					continue;
				}
				switch (current.goals[i].type)
				{
				case 0:
					goals[oldidx] = scors[oldidx] == count;
					break;
				case 1:
					goals[oldidx] = scors[oldidx] >= count;
					break;
				case 2:
					goals[oldidx] = scors[oldidx] <= count;
					break;
				}
			}
		}
		return victory;
	}
	/// <summary>
	/// While a tile is lifted, tracks the cell under the first finger as the swap target; leaving
	/// it clears the target and re-highlights the held tile, and the held tile's own cell never
	/// becomes a target.
	/// </summary>
	public void CheckSwap()
	{
		if (Level.game != 3 && Tile.UP)
		{
			if (Input.touches.Count() == 0)
			{
				return;
			}
			int x = Mathf.FloorToInt((Input.touches[0].position.x - left) / Tile.size);
			int y = Mathf.FloorToInt((Input.touches[0].position.y - bottom) / Tile.size);
			if ((bool)Tile.swap && (Tile.swap.x != x || Tile.swap.y != y))
			{
				UGetTileFromRef(Tile.swap).Highlight(false);
				Tile.selected.Highlight(true);
				Tile.swap = null;
			}
			if ((!Tile.swap) && x < size.x && y < size.y && x >= 0 && y >= 0 && (bool)isles[x, y])
			{
				Tile newOne = UGetTileFromRef(ref x, ref y);
				if (newOne != Tile.selected)
				{
					Tile.swap = I(x, y);
					Tile.selected.Highlight(false);
					newOne.Highlight(true);
				}
			}
		}
	}
	/// <summary>
	/// Exchanges the held tile with the target cell: positions, names, refs entries and refidx
	/// swap, and the target flies to the held tile's old place unless it is type 12. An unswappable
	/// target only shakes. Either way the held tile tweens to its position and a scan counting a
	/// move follows after tweenSpeed.
	/// </summary>
	private void Swap()
	{
		Tile newOne = GetTileFromRef(Tile.swap);
		newOne.Highlight(false);
		if (newOne.Swappable())
		{
			if (!victory)
			{
				// Records the Chebyshev distance, e.g. (1,1) to (3,2) is max(2,1) = 2, stored at
				// index 1.
				swapDistances[Mathf.Max(Mathf.Abs(Tile.selected.x - Tile.swap.x), Mathf.Abs(Tile.selected.y - Tile.swap.y)) - 1]++;
			}
			if (newOne.sprite != null)
			{
				newOne.getGameObject().name = "Tile_" + Tile.selected.x + "_" + Tile.selected.y;
			}
			Tile.selected.getGameObject().name = "Tile_" + Tile.swap.x + "_" + Tile.swap.y;
			Vector3 temp = Tile.selected.pos;
			Tile.selected.pos = newOne.pos;
			newOne.pos = temp;
			refs[Tile.selected.x, Tile.selected.y] = newOne.idx;
			refs[Tile.swap.x, Tile.swap.y] = Tile.selected.idx;
			Idx2 tempRef = I(Tile.selected.x, Tile.selected.y);
			Tile.selected.refidx.Set(newOne.x, newOne.y);
			newOne.refidx.Set(tempRef.x, tempRef.y);
			if ((int)newOne != 12)
			{
				iTween.MoveTo(newOne.getGameObject(), temp, 0.225f);
			}
		}
		else
		{
			Play.Monster(newOne);
			iTween.ShakeRotation(newOne.getGameObject(), iTween.Hash("z", 5f, "time", tweenSpeed));
		}
		iTween.MoveTo(Tile.selected.getGameObject(), iTween.Hash("position", Tile.selected.pos, "time", tweenSpeed));
		InvokeScanOnComplete();
		Tile.selected = null;
		Tile.swap = null;
	}
	/// <summary>
	/// Starts or extends party mode from collected stars. A fresh party corrects and regrows every
	/// face without scoring; seven stars give 15 seconds, fewer give 2 + (int)(n * 1.75), e.g. 3
	/// stars give 2 + 5 = 7. Each star also adds one second to the clock, capped at maxtime.
	/// </summary>
	private void EnterWild()
	{
		wild = true;
		if (multiplier <= 0f)
		{
			partyCount++;
			totalMulti = 0f;
			water.renderer.material.mainTexture = TA_water[1];
			IEnumerable<Tile> change = Ext.Shuffle(tiles.Where((Tile t) => !t.HasNoTile()));
			foreach (Tile tile in change)
			{
				tile.Correct(false);
			}
			foreach (Tile tile in change)
			{
				tile.AddFace(false);
			}
			ScanSmiles(false, false, true, change);
		}
		if (taps.Count == 7)
		{
			roygbCount++;
			multiplier = 15f;
		}
		else
		{
			multiplier = 2 + (int)(taps.Count * 1.75f);
		}
		time = Mathf.Min(time + taps.Count, maxtime);
		taps.Clear();
	}
	/// <summary>
	/// Counts and decorates one found smile when place is set, returning the tiles either way for
	/// ScanSmiles to collect. faces is indexed by smile size minus two.
	/// </summary>
	private Tile[] PlaceStar(Tile[] matchTiles, bool place, Quad[] quads)
	{
		if (place)
		{
			faces[matchTiles.Length - 2]++;
			bool foundWheezy = false;
			bool foundNasty = false;
			Vector3 starspawn = Vector3.zero;
			for (int i = 0; i < matchTiles.Length; i++)
			{
				if (!wild)
				{
					// Outside party mode a type 4 tile spoils the smile and a type 3 tile stops it
					// scoring.
					if ((int)matchTiles[i] == 4)
					{
						iTween.ShakeRotation(matchTiles[i].getGameObject(), iTween.Hash("z", 5f, "time", tweenSpeed));
						foundNasty = true;
					}
					else if ((int)matchTiles[i] == 3)
					{
						foundWheezy = true;
					}
				}
				starspawn += matchTiles[i].pos;
			}
			if (!foundNasty)
			{
				foreach (Tile t in matchTiles)
				{
					// Each type 8 tile in an unspoiled smile earns a star, launched toward the
					// next timer marker.
					if ((int)t == 8)
					{
						Plus1Star();
						GameObject starInst = UnityEngine.Object.Instantiate(star.gameObject, SetZ(t.pos, -5f), Quaternion.identity) as GameObject;
						float pushTime = ((taps.Count != 7) ? ((taps.Count + 1) * 3.5f) : 30f);
						starInst.GetComponent<Star>().Push((6.53465366f * pushTime * pushTime / 60f + 0.0660066f * pushTime) * timerK);
					}
				}
			}
			starspawn /= matchTiles.Length;
			starspawn.z = -0.1f;
			if (!foundNasty)
			{
				UnityEngine.Object.Instantiate(poof, SetZ(starspawn, -25f), Quaternion.identity);
				if ((poofs += 1) == 1)
				{
					Play.Chime();
				}
				// An unspoiled smile's quads move under one new object at the smile's centre;
				// quads of the held tile are offset by how far it is dragged from its place.
				GameObject quadinst = UnityEngine.Object.Instantiate(empty, starspawn, Quaternion.identity) as GameObject;
				foreach (Quad quad in quads)
				{
					if ((bool)quad)
					{
						quad.getTra().parent = quadinst.transform;
						if (quad.parent == Tile.selected)
						{
							quad.getTra().Translate(quad.parent.getTransform().position - quad.parent.pos);
						}
					}
				}
				// In four-tile smiles the two curve quads are reset, the second taking the other
				// orientation from the first.
				if (matchTiles.Length == 4)
				{
					Quad curve1 = null;
					Quad curve2 = null;
					foreach (Quad quad in quads)
					{
						if ((int)quad == 1)
						{
							if (curve1 == null)
							{
								curve1 = quad;
							}
							else
							{
								curve2 = quad;
							}
						}
					}
					Idx2 ref1 = curve1.parent.refidx;
					Idx2 ref2 = curve2.parent.refidx;
					curve1.SetCurve((!((ref1.x != ref2.x && curve1.z < 180) || (ref1.y != ref2.y && curve1.z > 0 && curve1.z < 270))) ? 2 : 1);
					curve2.SetCurve((curve1.orientation == 1) ? 2 : 1);
				}
			}
			else
			{
				if (!ploof)
				{
					ploof = Resources.Load("Prefabs/Ploof") as GameObject;
				}
				Play.Growl();
				UnityEngine.Object.Instantiate(ploof, SetZ(starspawn, -25f), Quaternion.identity);
			}
			if (foundWheezy || foundNasty)
			{
				// A spoiled smile shows a different puff and explodes its other tiles with
				// Explode(0), the call Explode uses for immediate blanking.
				if (foundNasty)
				{
					foreach (Tile t in matchTiles)
					{
						if ((bool)t.sprite && (int)t != 4)
						{
							t.sprite.spriteId = 16 + t.type;
							t.Explode(0);
						}
					}
				}
			}
			else if (!foundWheezy)
			{
				// Only an unspoiled smile scores: party smiles go to types[10], others to smiles
				// except in mode 3.
				if (wild)
				{
					types[10]++;
				}
				else if (current.mode != 3)
				{
					smiles++;
				}
			}
		}
		return matchTiles;
	}
	/// <summary>
	/// Applies one scan's matches: records the longest gap between matches, drops matched quads
	/// from fading entries, explodes each counted tile, and applies time, party, freeze and type 6
	/// effects. Puzzles and won levels blank tiles outright; otherwise they join a new regrowth
	/// entry.
	/// </summary>
	private void Explode(IEnumerable<Tile> matchTiles)
	{
		float timeGone = Time.time - lastTime;
		if (timeGone > biggestGap)
		{
			biggestGap = timeGone;
		}
		lastTime = Time.time;
		if (regens.Count > 0)
		{
			foreach (Regen regen in regens)
			{
				if (!regen.added)
				{
					continue;
				}
				IEnumerable<Tile> intersect = regen.tiles.Intersect(matchTiles);
				List<tk2dSprite> quadsInIntersect = new List<tk2dSprite>();
				foreach (Tile tile in intersect)
				{
					foreach (Quad quad in tile.quads)
					{
						if ((bool)quad)
						{
							quadsInIntersect.Add(quad.sprite);
						}
					}
				}
				regen.quads = regen.quads.Where((RegenQuad r) => !quadsInIntersect.Contains(r.sprite));
			}
		}
		int onSpookyCount = 0;
		int onChillyCount = 0;
		int exploSum = 0;
		List<Tile> regenTiles = new List<Tile>();
		bool containedRobot = false;
		foreach (Tile tile in matchTiles)
		{
			// Type 4 tiles and empty cells are skipped, except in party mode where every tile
			// counts.
			if (wild || (tile.type != 4 && (!tile.HasNoTile())))
			{
				if (!wild)
				{
					if ((int)tile == 5)
					{
						onChillyCount++;
					}
					else if ((int)tile == 6)
					{
						onSpookyCount++;
					}
				}
				if ((int)tile == 9)
				{
					containedRobot = true;
				}
				bool makeImmediateBlank = Level.game == 1 || (victory && !wild);
				if (makeImmediateBlank)
				{
					tile.Explode(0);
				}
				else
				{
					regenTiles.Add(tile.Explode(-1));
				}
				exploSum++;
			}
		}
		if (exploSum > 0)
		{
			if (containedRobot)
			{
				Play.Robot();
			}
			else
			{
				Play.Long();
			}
		}
		// If the held tile was matched and lost its sprite, selection is dropped and the method
		// ends before any bonus.
		if (Tile.selected != null && !Tile.selected.sprite)
		{
			foreach (Tile tile in matchTiles)
			{
				if (tile == Tile.selected)
				{
					Tile.selected.Highlight(false);
					Tile.selected = null;
					return;
				}
			}
		}
		// Time bonus unless frozen: round(n / 1.4), or round(n / 0.9) in party, e.g. 4 tiles give
		// 3 seconds and 12 in party give 13, capped at maxtime; party also gains round(n * 0.125),
		// 2 for 12 tiles.
		if (stop <= 0f && exploSum != 0)
		{
			if (wild)
			{
				multiplier += Mathf.RoundToInt(exploSum * 0.125f);
			}
			time = Mathf.Min(time + Mathf.RoundToInt(exploSum / ((!wild) ? 1.4f : 0.9f)), maxtime);
		}
		// A type 5 match freezes for 4 seconds, restarting the count; effects start only if not
		// already frozen.
		if (onChillyCount > 0)
		{
			if (stop <= 0f)
			{
				totalStop = 0f;
				Play.Ice();
				if (!snow)
				{
					snow = Resources.Load("Prefabs/Snow") as GameObject;
				}
				snowinst = UnityEngine.Object.Instantiate(snow, new Vector3(Screen.width * 0.5f, Screen.height * 1.05f, -20f), snow.transform.rotation) as GameObject;
				water.renderer.material.mainTexture = TA_water[2];
				water.renderer.material.SetFloat("_WiggleStrength", 0f);
			}
			stop = 4f;
		}
		// Type 6 tiles divide the remaining time by twice their count, e.g. two tiles quarter it;
		// the ghost bar keeps the pre-cut fraction unless it is already showing.
		if (onSpookyCount > 0)
		{
			if (!skull)
			{
				skull = Resources.Load("Prefabs/Skull") as GameObject;
			}
			UnityEngine.Object.Instantiate(skull, new Vector3(Screen.width * 0.5f, Screen.height / 1.75f, -25f), Quaternion.identity);
			Play.Laugh();
			if (deathelapse == 0)
			{
				death = (6.53465366f * time * time / 60f + 0.0660066f * time) * timerK;
			}
			deathelapse = 2;
			time /= onSpookyCount * 2f;
		}
		if (exploSum > highCombo)
		{
			highCombo = exploSum;
		}
		if (regenTiles.Count > 0)
		{
			regens.Add(new Regen(regenTiles));
		}
	}
	/// <summary>
	/// Collects a star, up to seven, with a random tilt for its marker. At seven the shake prompt
	/// appears: first with an elastic grow, then on later stars with a bounce and the tilt flipped.
	/// </summary>
	private void Plus1Star()
	{
		if (taps.Count < 7)
		{
			taps.Add(UnityEngine.Random.Range(- 10f, 10f));
			if (taps.Count == 7)
			{
				shakeText = false;
			}
		}
		if (taps.Count == 7)
		{
			randRot = ((!shakeText) ? (((UnityEngine.Random.Range(0, 2) != 0) ? 1 : (-1)) * UnityEngine.Random.Range(15f, 25f)) : (-randRot));
			if (shakeText)
			{
				shakePercent = -1f;
				iTween.ValueTo(base.gameObject, iTween.Hash("from", -1f, "to", 1f, "onupdate", "SetShake", "easetype", iTween.EaseType.easeOutBounce));
			}
			else
			{
				iTween.ValueTo(base.gameObject, iTween.Hash("from", 0f, "to", 1f, "onupdate", "SetShake", "easetype", iTween.EaseType.easeOutElastic, "oncomplete", "SetShakeComplete"));
			}
		}
	}
	/// <summary>
	/// Current value of a secondary goal's statistic; -1 for modes it doesn't know.
	/// </summary>
	private int GetSecondaryScore(Goal goal)
	{
		switch (goal.mode)
		{
		case 0:
		case 24:
			return smiles;
		case 1:
			return types[9];
		case 2:
			return types[1];
		case 3:
			return types[10];
		case 5:
			return tiles.Length - blanks;
		case 4:
			return infection.Count;
		case 7:
			return highCombo;
		case 8:
			return moves;
		case 9:
			// Counts by smile size: counts 2 to 4 pick one size, 5 to 7 the two sizes other than 9
			// - count, e.g. 5 sums 2- and 3-tile smiles.
			switch (goal.count)
			{
			case 2:
				return faces[0];
			case 3:
				return faces[1];
			case 4:
				return faces[2];
			case 5:
				return faces[0] + faces[1];
			case 6:
				return faces[0] + faces[2];
			case 7:
				return faces[1] + faces[2];
			default:
				return -1;
			}
		case 10:
			return types[goal.count];
		case 11:
			return Mathf.CeilToInt(lowTime);
		case 12:
			return exploTi;
		case 13:
			return highSpread;
		case 14:
			return missedStars;
		case 15:
			return types[6];
		case 16:
			return redtime;
		case 17:
			return rotations;
		case 18:
			return (int)maxMulti;
		case 19:
			return (int)maxStop;
		case 20:
			return faces[0];
		case 21:
			return faces[1];
		case 22:
			return faces[2];
		case 23:
			return infects;
		case 25:
			return closeCalls;
		case 26:
			return roygbCount;
		case 27:
			return exploWh;
		case 28:
		{
			int sum = 0;
			// Swaps closer than count spaces, e.g. count 3 sums distances 1 and 2.
			for (int i = 0; i < goal.count - 1; i++)
			{
				sum += swapDistances[i];
			}
			return sum;
		}
		case 29:
		{
			int sum = 0;
			// Swaps farther than count spaces, e.g. count 2 sums distances 3, 4 and 5.
			for (int i = swapDistances.Length - 1; i > goal.count - 1; i--)
			{
				sum += swapDistances[i];
			}
			return sum;
		}
		case 30:
			return spoToNas;
		case 31:
			return partyCount;
		case 32:
			return Mathf.CeilToInt(biggestGap);
		default:
			return -1;
		}
	}
	/// <summary>
	/// Short label for a goal row on the result panel.
	/// </summary>
	private string GetGoalSummary(Goal goal)
	{
		int count = goal.count;
		switch (goal.mode)
		{
		case 0:
		case 6:
			return "Smiles Made";
		case 1:
			return "Boomys Defused";
		case 2:
			return "Chainys Unlocked";
		case 3:
			return "Party Smiles";
		case 4:
			return (count != 0) ? (string.Format("Only {0} Wheezys Left", count)) : "Wheezys Cleared";
		case 8:
			return (count != 0) ? ((count != 1) ? (string.Format("No more than {0} Tile Moves", count)) : "Only Move a Tile once") : "Never Move a Tile";
		case 7:
			return "Biggest Combo";
		case 5:
			return (count != 0) ? (string.Format("No more than {0} Tiles Left", count)) : "Every Monster Cleared";
		case 9:
			// Counts above 4 name the kept size, 9 - count, matching GetSecondaryScore.
			return (count > 4) ? (string.Format("Only {0} Tile Smiles", 9 - count)) : (string.Format("No {0} Tile Smiles", count));
		case 10:
			return string.Format("Don't match {0}s", TYPE.names[count]);
		case 11:
			return (count != 15) ? "No Red Time" : "No Yellow Time";
		case 12:
			return (count != 0) ? (string.Format("No more than {0} Tiles Boomed", count)) : "No Tiles Boomed";
		case 13:
			return string.Format("No more than {0} Wheezy Spread", count);
		case 14:
			return (count != 0) ? (string.Format("No more than {0} Stars Missed", count)) : "Never miss a Star";
		case 15:
			return "Spookys Matched";
		case 16:
			return "Red Time";
		case 17:
			return (count != 0) ? ((count != 1) ? (string.Format("No more than {0} Tile Rotations", count)) : "Only rotate a Tile once") : "Never rotate a Tile";
		case 18:
			return "Longest Party";
		case 19:
			return "Longest Freeze";
		case 20:
			return "2 Tile Smiles";
		case 21:
			return "3 Tile Smiles";
		case 22:
			return "4 Tile Smiles";
		case 23:
			return (count != 0) ? (string.Format("No more than {0} Wheezy Spreads", count)) : "Never allow a Wheezy to Spread";
		case 24:
			return (count != 0) ? (string.Format("No more than {0} Smiles", count)) : "No Smiles";
		case 25:
			return string.Format("Boomys about to Boom", count);
		case 26:
			return "Full Partys";
		case 27:
			return "Wheezys Boomed";
		case 28:
			return (count != 1) ? (string.Format("Only Swap with Tiles {0} Spaces Apart and Over", count)) : "Never Swap Surrounding Tiles";
		case 29:
			return (count != 1) ? (string.Format("Never Swap Tiles over than {0} Spaces Apart", count)) : "Only Swap with Surrounding Tiles";
		case 30:
			return (count != 0) ? (string.Format("No more than {0} Spookys turned Nasty", count)) : "No Spookys turned Nasty";
		case 31:
			return (count != 1) ? (string.Format("No more than {0} Partys", count)) : "Only one Party";
		case 32:
			return string.Format("No more than {0} second{1} between Matches", count, (count > 1) ? "s" : string.Empty);
		default:
			return string.Empty;
		}
	}
	/// <summary>
	/// Full sentence for a goal row in the intro and the pause menu.
	/// </summary>
	private string GetGoalInfo(Goal goal)
	{
		int count = goal.count;
		switch (goal.mode)
		{
		case 0:
		case 6:
			return string.Format("Make {0} Smiles", count);
		case 1:
			return string.Format("Defuse {0} Boomys", count);
		case 2:
			return string.Format("Unlock {0} Chainys", count);
		case 3:
			return string.Format("Make {0} Smile{1} in Party mode", count, (count > 1) ? "s" : string.Empty);
		case 4:
			return (count != 0) ? ("Reduce Wheezys to " + count) : "Clear all Wheezys";
		case 8:
			return (count != 0) ? (string.Format("Reach Goal in {0} Move{1} or less", count, (count > 1) ? "s" : string.Empty)) : "Reach Goal just without moving Tiles";
		case 7:
			return string.Format("Make a Smile combo of {0} or more Tiles", count);
		case 5:
			return (count != 0) ? (string.Format("Clear Island to {0} Tiles or less", count)) : "Clear every Tile";
		case 9:
			return (count > 4) ? (string.Format("Reach Goal with just {0} Tile Smiles", 9 - count)) : (string.Format("Reach Goal with no {0} Tile Smiles", count));
		case 10:
			return string.Format("Reach Goal without matching {0}s", TYPE.names[count]);
		case 11:
			return (count != 15) ? "Reach Goal without ever hitting a Red timer" : "Reach Goal without ever hitting a Yellow timer";
		case 12:
			return (count != 0) ? (string.Format("Do not Boom any more than {0} Tiles", count)) : "Do not allow any Boomys to Boom";
		case 13:
			return string.Format("Do not allow Wheezys to spread to {0} Tiles", count);
		case 14:
			return (count != 0) ? (string.Format("Do not miss more than {0} Stars", count)) : "Do not miss any Stars";
		case 15:
			return string.Format("Match with {0} or more Spookys", count);
		case 16:
			return string.Format("Spend {0} seconds with a Red Timer", count);
		case 17:
			return (count != 0) ? (string.Format("Reach Goal with {0} rotations or less", count)) : "Reach Goal without ever rotating a Tile";
		case 18:
			return string.Format("Spend {0} straight seconds in Party mode", count);
		case 19:
			return string.Format("Spend {0} straight seconds in Deep Freeze", count);
		case 20:
			return string.Format("Make {0} or more 2 Tile Smiles", count);
		case 21:
			return string.Format("Make {0} or more 3 Tile Smiles", count);
		case 22:
			return string.Format("Make {0} or more 4 Tile Smiles", count);
		case 23:
			return (count != 0) ? (string.Format("Don't let Wheezys spread more than {0} times", count)) : "Don't allow any Wheezys to spread to other Tiles";
		case 24:
			return (count != 0) ? (string.Format("Reach Goal without more than {0} Smiles", count)) : "Reach Goal without any Smiles";
		case 25:
			return string.Format("Match at least {0} Boomys about to Boom", count);
		case 26:
			return (count != 1) ? (string.Format("Collect enough Stars for {0} full Partys", count)) : "Collect 7 Stars to get a Full Party";
		case 27:
			return (count != 1) ? (string.Format("Boom at least {0} Wheezys", count)) : "Boom a Wheezy";
		case 28:
			return (count != 1) ? (string.Format("Reach Goal only Swapping {0} Spaces and Over", count)) : "Reach Goal never Swapping Surrounding Tiles";
		case 29:
			return (count != 1) ? (string.Format("Reach Goal never Swapping Over {0} Spaces", count)) : "Reach Goal only Swapping Surrounding Tiles";
		case 30:
			return (count != 0) ? (string.Format("Reach Goal with no more than {0} Spookys get Nasty", count)) : "Reach Goal never letting a Spooky get Nasty";
		case 31:
			return (count != 1) ? (string.Format("Reach Goal with no more than {0} Partys", count)) : "Reach Goal with just one Party";
		case 32:
			return string.Format("Reach Goal with no more than {0} second{1} between Matches", count, (count > 1) ? "s" : string.Empty);
		default:
			return string.Empty;
		}
	}
	/// <summary>
	/// Starts the tween for result slot i. Slot 0 is the panel's fade, slots i*3+1 to i*3+3 a row's
	/// width, count-up and star, slot 10 the buttons. Delay is (i - sub) * 0.7: sub skips count-ups
	/// for rows without details, on failure shifts later slots nine back so the buttons follow slot
	/// 0 by 0.7 seconds, and in early mixed levels drops six slots.
	/// </summary>
	private void StartMarkVictoryTween(int i)
	{
		float sub = ((victory || i == 0) ? 0f : 9f);
		if (i >= 2 && !current.goals[0].details)
		{
			sub += 1f;
		}
		if (i >= 5 && current.goals.Length > 1 && !current.goals[1].details)
		{
			sub += 1f;
		}
		if (i >= 8 && current.goals.Length > 2 && !current.goals[2].details)
		{
			sub += 1f;
		}
		if (i >= 5 && mixed && Level.idx < 3)
		{
			sub += 6f;
		}
		Hashtable hashtable = iTween.Hash("from", 0f, "to", 1f, "delay", (i - sub) * 0.7f, "onupdate", (Action<object>)delegate(object newVal)
		{
			scorePercents[i] = (float)newVal;
		});
		// Star slots 3, 6 and 9 fire Starsplosion for rows 0, 1 and 2 on victory, rows 1 and 2
		// only if that goal was met in this run.
		if ((i - 3) % 3 == 0 && ((i == 3 && victory) || (i > 3 && victory && recent[i / 3 - 2])))
		{
			hashtable.Add("onstart", "Starsplosion");
			hashtable.Add("onstartparams", i / 3 - 1);
			hashtable.Add("easetype", iTween.EaseType.easeInExpo);
		}
		else if (!victory && i == 0)
		{
			hashtable.Add("easetype", iTween.EaseType.easeOutBounce);
		}
		else
		{
			hashtable.Add("easetype", iTween.EaseType.easeOutQuint);
		}
		iTween.ValueTo(base.gameObject, hashtable);
	}
	/// <summary>
	/// Ends the level either way: loads the result textures, turns on the stars camera and runs the
	/// result sequence.
	/// </summary>
	private void MarkVictory()
	{
		LoadGUIWin();
		starsCamInst.gameObject.active = true;
		StartCoroutine("MarkVictoryCoroutine");
	}
	/// <summary>
	/// Banks totals, drops selection and cancels pending scans so nothing changes after the end. On
	/// victory it awards stars for newly met goals, saves the bitmask and may unlock a puzzle; then
	/// it starts the eleven result tweens 0.05 seconds apart.
	/// </summary>
	private IEnumerator MarkVictoryCoroutine()
	{
		ended = true;
		Player.total_smiles += smiles + types[10];
		Player.AddUpTypes(types);
		if ((bool)Tile.selected)
		{
			if ((bool)Tile.swap)
			{
				UGetTileFromRef(Tile.swap).Highlight(false);
				Tile.swap = null;
			}
			else
			{
				Tile.selected.Highlight(false);
			}
			Tile.selected = null;
		}
		CancelInvoke("ScanOnComplete");
		CancelInvoke("ScanOnCompleteNoMoves");
		if (victory)
		{
			Play.Victory();
			showStar = new bool[3];
			int save = 1;
			if (!old[0])
			{
				Player.stars++;
			}
			recent = new bool[2];
			for (int i = 0; i < goals.Length; i++)
			{
				recent[i] = goals[i];
				// Goals met in a saved run count as met for the mask but earn no new star; save
				// adds 2 for the first secondary goal and 4 for the second.
				int oldidx = i + 1;
				if (goals[i] && !old[oldidx])
				{
					Player.stars++;
				}
				else if (old[oldidx])
				{
					goals[i] = true;
				}
				if (goals[i])
				{
					save += oldidx * 2;
				}
			}
			if (mixed && (Player.deluxe || Level.idx < 15))
			{
				if (Player.max[0] < Level.idx)
				{
					Player.max[0]++;
				}
			}
			// Puzzle scores are stored after all mixed levels' scores.
			Player.scores[(!mixed) ? (Level.puzzleidx - 1 + Level.list.Length) : (Level.idx - 1)] = save;
			PlayerPrefs.SetInt(levelId, save);
			PlayerPrefs.Save();
			// A puzzle unlocks when total stars reach the next puzzle's threshold.
			if (Player.max[1] < Level.puzzleUnlocks.Length - 1 && Player.stars >= Level.puzzleUnlocks[Player.max[1] + 1])
			{
				puzzleUnlocked = true;
				Player.max[1]++;
			}
		}
		else
		{
			Play.Fail();
		}
		iTween.Stop();
		// Slot 11 starts at 1 so the panel is full height; the rest tween up from 0.
		scorePercents = new float[12]
		{
			0f,
			0f,
			0f,
			0f,
			0f,
			0f,
			0f,
			0f,
			0f,
			0f,
			0f,
			1f
		};
		for (int i = 0; i < scorePercents.Length - 1; i++)
		{
			StartMarkVictoryTween(i);
			yield return new WaitForSeconds(0.05f);
		}
	}
	public void InvokeScanOnComplete()
	{
		Invoke("ScanOnComplete", tweenSpeed);
	}
	/// <summary>
	/// Cancels pending party and no-move scans so only this one runs, after tweenSpeed.
	/// </summary>
	public void InvokeScanOnCompleteNoMoves()
	{
		CancelInvoke("ScanOnCompleteWild");
		CancelInvoke("ScanOnCompleteNoMoves");
		Invoke("ScanOnCompleteNoMoves", tweenSpeed);
	}
	private void ScanOnComplete()
	{
		ScanOnCompleteGeneric(true);
	}
	private void ScanOnCompleteNoMoves()
	{
		ScanOnCompleteGeneric(false);
	}
	/// <summary>
	/// Counts a rotation when the last one turned the tile, clears the move and rotate flags, then
	/// scans with star placement.
	/// </summary>
	private void ScanOnCompleteGeneric(bool moved)
	{
		if (Tile.DELTA_ROTATION != 0)
		{
			rotations++;
		}
		Tile.IS_MOVING = (Tile.IS_ROTATING = false);
		ScanSmiles(true, moved);
	}
	private void ScanOnCompleteWild()
	{
		Tile.IS_ROTATING = false;
		ScanSmiles(true, false, false);
	}
	/// <summary>
	/// iTween callback after Reset's shrink: destroys the board object and the numbered parents
	/// TParent_0, TParent_1 and so on until one is missing, loads the next level when the last one
	/// ended or was skipped, then spawns a new board.
	/// </summary>
	private void Shrunken()
	{
		UnityEngine.Object.Destroy(iparent.gameObject);
		int i = 0;
		GameObject par;
		while ((par = GameObject.Find("TParent_" + i++)) != null)
		{
			UnityEngine.Object.Destroy(par);
		}
		isles = null;
		tiles = null;
		if (ended || autoface)
		{
			NewLevel();
		}
		SpawnIsles();
	}
	/// <summary>
	/// Switches row idx's star to scale in, then after a second bursts the stars prefab at its star
	/// box; the screen y is flipped from GUI space.
	/// </summary>
	private IEnumerator Starsplosion(int idx)
	{
		float boxHeight = area * 0.4f * 0.33f;
		showStar[idx] = true;
		yield return new WaitForSeconds(0.4f);
		Play.FlyIn();
		yield return new WaitForSeconds(0.6f);
		Play.Chime();
		if (!stars)
		{
			stars = Resources.Load("Prefabs/Stars") as GameObject;
		}
		UnityEngine.Object.Instantiate(stars, new Vector3(trim.x + area * 0.85f + area * 0.075f, Screen.height - (trim.y + area * 0.3f + ((!mixed || Level.idx >= 3) ? (idx * boxHeight) : boxHeight) + boxHeight * 0.5f), -40f), Quaternion.identity);
	}
	/// <summary>
	/// iTween onupdate and oncomplete targets, called by name.
	/// </summary>
	private void SetShakeComplete()
	{
		shakeText = true;
	}
	private void SetShake(float newVal)
	{
		shakePercent = newVal;
	}
	private void SetFinishBtnPercent(float newVal)
	{
		finishBtnPercent = newVal;
	}
	private void SetGoalInfoPercent(float newVal)
	{
		goalInfoPercent = newVal;
	}
	private void SetPopupPercent(float newVal)
	{
		popupPercent = newVal;
	}
	/// <summary>
	/// Invoked 3 seconds after the goal info opens; fades it out over 0.5 seconds.
	/// </summary>
	private void HideGoalInfoPercent()
	{
		iTween.ValueTo(base.gameObject, iTween.Hash("from", 1f, "to", 0f, "onupdate", "SetGoalInfoPercent", "time", 0.5f, "easetype", iTween.EaseType.easeInExpo));
	}
	/// <summary>
	/// Yes path of the popup: loads scene TP when Player.max[1] is 0, otherwise resets into the
	/// puzzle and collapses the panel.
	/// </summary>
	private void ToNewPuzzle()
	{
		if (Player.max[1] == 0)
		{
			LoadScene("TP");
		}
		else
		{
			Tutorial.hasTutorial = false;
			Reset();
			iTween.ValueTo(base.gameObject, iTween.Hash("from", 1f, "to", 0f, "easetype", iTween.EaseType.easeOutElastic, "onupdate", (Action<object>)delegate(object newVal)
			{
				scorePercents[11] = (float)newVal;
			}));
		}
	}
	/// <summary>
	/// No path: shows the level's tutorial if it has one, otherwise moves on.
	/// </summary>
	private void NotToNewPuzzle()
	{
		if (Level.game == 0 && Ext.In(Level.idx, Level.tutorialIds))
		{
			LoadScene("T" + Level.idx);
		}
		else
		{
			NextLevel();
		}
	}
}
