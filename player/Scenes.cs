// The game's scenes, built in code since scene files are not written, and its resources as
// blank placeholders: textures carry their names, prefabs the components the code reaches for.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

static class Scenes
{
	// The monster each TMonster page shows, by scene.
	static readonly Dictionary<string, int> monsters = new Dictionary<string, int>
	{
		{ "T0", 0 }, { "T2", 9 }, { "T5", 9 }, { "T6", 3 }, { "T9", 1 }, { "T13", 2 }, { "T13E", 2 }, { "T15", 3 },
		{ "T17", 6 }, { "T30", 7 }, { "T37", 5 }, { "T44", 4 }, { "Thanks", 0 }
	};

	// What the Main scene gives the board; Main's other fields are its own.
	static readonly string[] boardFields = { "tile", "isle", "eye", "star", "selector", "water" };

	public static void Install()
	{
		Resources.maker = Resource;
		Application.scenes["Home"] = () => Build(typeof(Home), "Home");
		Application.scenes["Main"] = () => Build(typeof(Game), "Main");
		Application.scenes["Glossary"] = () => Build(typeof(Glossary), "Glossary");
		foreach (int id in Level.tutorialIds) Page("T" + id);
		foreach (string e in new[] { "T1E", "T2E", "T4E", "T11E", "T13E", "TP", "Thanks", "Credits", "BuyDX" }) Page(e);
	}

	// A tutorial page: its own class where the sources have one, else a TMonster or a plain page.
	static void Page(string name)
	{
		Type type = typeof(Home).Assembly.GetType(name) ?? (monsters.ContainsKey(name) ? typeof(TMonster) : typeof(Tutorial));
		Application.scenes[name] = () => Build(type, name);
	}

	static void Build(Type script, string scene)
	{
		if (scene == "Home")
		{
			Music music = (Music)Keep("Music", typeof(Music), 2);
			music.home = (AudioClip)Resources.Load("BassaIsland");
			music.main = (AudioClip)Resources.Load("Dubakupado");
			Keep("Play", typeof(Play), 4);
			Keep("Store", typeof(Store), 0);
		}
		new GameObject("Main Camera").AddComponent<Camera>();
		GameObject go = new GameObject(scene) { active = false };
		Component c = go.AddComponent(script);
		Fill(c);
		if (c is TMonster m && monsters.TryGetValue(scene, out int monster)) m.type = monster;
		go.active = true;
	}

	// The objects the Home scene keeps alive, with the clips the scene gives Music; their own Awake drops a second copy.
	static Component Keep(string name, Type script, int sources)
	{
		GameObject go = new GameObject(name) { active = false };
		for (int i = 0; i < sources; i++) go.AddComponent<AudioSource>();
		Component c = go.AddComponent(script);
		go.active = true;
		return c;
	}

	// Every public field the scene's script reads: textures, prefabs and scene objects.
	static void Fill(Component c)
	{
		Type owner = c.GetType();
		for (Type t = owner; t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			{
				if (t == typeof(Main) && !boardFields.Contains(f.Name)) continue;
				object value = Value(owner.Name, f.Name, f.FieldType);
				if (value != null) f.SetValue(c, value);
			}
	}

	static object Value(string owner, string field, Type type)
	{
		if (type == typeof(Texture2D)) return Texture(owner + "." + field);
		if (type == typeof(Texture2D[]))
			return Enumerable.Range(0, owner == "Home" ? 16 : 10).Select(i => Texture($"{owner}.{field}[{i}]")).ToArray();
		if (type == typeof(RenderTexture)) return new RenderTexture(Screen.width, Screen.height, 0) { name = owner + "." + field };
		if (type == typeof(Camera))
		{
			GameObject cam = new GameObject(field) { active = false };
			return cam.AddComponent<Camera>();
		}
		if (type == typeof(tk2dSprite)) return field.Contains("eye") || field.Contains("Eye") ? Eye() : field == "star" ? Star() : Sprite(field);
		if (type != typeof(GameObject)) return null;
		if (field == "water" || field == "partyBG")
		{
			GameObject go = new GameObject(field) { active = false };
			go.AddComponent<Renderer>();
			if (field == "water") go.AddComponent<StayPositioned>().percentSize = 100;
			go.active = true;
			return go;
		}
		if (field == "dizzyEye") return Eye().gameObject;
		return Particles(field);
	}

	static Texture2D Texture(string name) => new Texture2D(64, 64) { name = name };

	static GameObject Prefab(string name, bool keep = false) => Engine.Prefab(new GameObject(name), keep);

	static tk2dSprite Sprite(string name)
	{
		GameObject go = Prefab(name);
		go.AddComponent<BoxCollider>().size = new Vector3(64, 64, 1);
		return go.AddComponent<tk2dSprite>();
	}

	// The eye of a quad, with its iris as child 0; its RegenQuad knows both, as the prefab would.
	static tk2dSprite Eye()
	{
		GameObject go = Prefab("Eye");
		tk2dSprite eye = go.AddComponent<tk2dSprite>();
		eye.spriteId = 30;
		GameObject iris = new GameObject("Iris");
		iris.transform.parent = go.transform;
		tk2dSprite pupil = iris.AddComponent<tk2dSprite>();
		pupil.spriteId = 37;
		iris.AddComponent<Pupil>();
		RegenQuad regen = go.AddComponent<RegenQuad>();
		regen.enabled = false;
		regen.sprite = eye;
		regen.iris = pupil;
		return eye;
	}

	static tk2dSprite Star()
	{
		tk2dSprite star = Sprite("Star");
		star.gameObject.AddComponent<Star>();
		return star;
	}

	static GameObject Particles(string name, bool keep = false)
	{
		GameObject go = Prefab(name, keep);
		go.AddComponent<ParticleSystem>();
		return go;
	}

	// Resources: sounds and music are clips, Prefabs/ are particle prefabs, the rest textures.
	static UnityEngine.Object Resource(string path)
	{
		if (path.StartsWith("Sounds/") || path == "BassaIsland" || path == "Dubakupado") return new AudioClip { name = path };
		if (path.StartsWith("Prefabs/")) return Particles(path, true);
		return Texture(path);
	}
}
