using UnityEngine;

// A page between levels: laid out on the screen's short side, with the button that goes on
// (held back while require is set) and Escape back Home.
public class Tutorial : MonoBehaviour
{
	public static bool fromHome, hasTutorial;

	public Texture2D[] textures;

	protected Vector2 trim;
	protected float area;
	protected int longSide;
	protected bool portrait, require;
	protected GUIStyle center;

	protected virtual void Start()
	{
		hasTutorial = true;
		center = new GUIStyle();
		center.alignment = TextAnchor.MiddleCenter;
		Layout();
	}

	void Layout()
	{
		portrait = Screen.height > Screen.width;
		longSide = portrait ? Screen.height : Screen.width;
		area = portrait ? Screen.width : Screen.height;
		trim = new Vector2(portrait ? 0f : (Screen.width - area) / 2f, portrait ? (Screen.height - area) / 2f : 0f);
	}

	protected virtual void Update()
	{
		if ((Screen.height > Screen.width) != portrait) ChangeOrientation();
		if (Input.GetKeyDown(KeyCode.Escape)) Load.Scene("Home");
	}

	protected virtual void ChangeOrientation()
	{
		Layout();
	}

	protected virtual void OnGUI()
	{
		float side = longSide * 0.1f;
		GUI.color = require ? Color.gray : Color.white;
		if (GUI.Button(new Rect(Screen.width - side * 1.1f, Screen.height - side, side, side), Image.arrow, center) && !require) Continue();
		GUI.color = Color.white;
	}

	// Its E page where there is one; from Home's Help the next tutorial, at the end Home; else the level.
	void Continue()
	{
		string scene = Application.loadedLevelName;
		if (scene != "Thanks" && Application.CanStreamedLevelBeLoaded(scene + "E"))
		{
			Load.Scene(scene + "E");
			return;
		}
		int id = 0;
		bool numbered = scene.StartsWith("T") && int.TryParse(scene.Substring(1).TrimEnd('E'), out id);
		if (fromHome && numbered)
		{
			int next = System.Array.IndexOf(Level.tutorialIds, id) + 1;
			Load.Scene(next < Level.tutorialIds.Length ? "T" + Level.tutorialIds[next] : "Home");
		}
		else if (numbered || scene == "TP") Load.Scene("Main");
		else Load.Scene("Home");
	}

	// Level.idx and puzzleidx hold the index of the level about to be played.
	public static bool Exists()
	{
		hasTutorial = Level.game == 0 ? Ext.In(Level.idx, Level.tutorialIds) : Level.game == 1 && Level.puzzleidx == 0;
		return hasTutorial;
	}

	public static string FindAppropriate()
	{
		return Level.game == 1 ? "TP" : "T" + Level.idx;
	}
}
