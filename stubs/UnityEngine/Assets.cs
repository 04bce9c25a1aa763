// Stand-in for Unity's assets and plain components (UnityEngine): textures, resources,
// PlayerPrefs kept in a file, audio, cameras and colliders, physics, renderers, particles.
// They keep the values the game gives them; nothing is rendered or simulated.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum TextureFormat { RGB24, ARGB32 }
	public enum FilterMode { Point, Bilinear }

	public class Texture : Object
	{
		public virtual int width { get; set; } = 64;
		public virtual int height { get; set; } = 64;
		public FilterMode filterMode;
	}

	public class Texture2D : Texture
	{
		Color32[] pixels;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void SetPixels32(Color32[] colors) => pixels = colors;
		public Color32[] GetPixels32() => pixels;
		public void Apply() { }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public static class Resources
	{
		// What the player's table makes for a path: a texture, an audio clip or a prefab.
		public static Func<string, Object> maker = path => new Texture2D(64, 64) { name = path };
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		public static Object Load(string path)
		{
			if (!loaded.TryGetValue(path, out Object o) || !o) loaded[path] = o = maker(path);
			return o;
		}
		internal static void Reset() => loaded.Clear();
	}

	public static class PlayerPrefs
	{
		// The file the player names; null keeps the prefs in memory only.
		public static string path;
		static Dictionary<string, int> values;
		static Dictionary<string, int> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, int>();
				if (path != null && File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
					{
						string[] kv = line.Split('=');
						if (kv.Length == 2 && int.TryParse(kv[1], out int v)) values[kv[0]] = v;
					}
				return values;
			}
		}
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt(string key, int value) => Values[key] = value;
		public static void DeleteKey(string key) => Values.Remove(key);
		public static void DeleteAll() => Values.Clear();
		public static void Save()
		{
			if (path != null) File.WriteAllLines(path, Values.OrderBy(kv => kv.Key).Select(kv => kv.Key + "=" + kv.Value));
		}
		// Forget what is in memory: the next read comes from the file again.
		public static void Reload() => values = null;
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool mute, loop;
		float until = -1;
		// What this source has played, unless it was muted.
		public readonly List<string> played = new List<string>();
		public bool isPlaying => Time.realtimeSinceStartup < until;
		public void Play()
		{
			if (!clip) return;
			until = loop ? float.MaxValue : Time.realtimeSinceStartup + clip.length;
			if (!mute) played.Add(clip.name);
		}
		public void Stop() => until = -1;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
	}

	public class Camera : Behaviour
	{
		public RenderTexture targetTexture;
		public static Camera main => Engine.Objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled && c.name == "Main Camera");
		// World units are screen pixels in this game's cameras.
		public Ray ScreenPointToRay(Vector3 position) => new Ray(new Vector3(position.x, position.y, -1000), new Vector3(0, 0, 1));
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public virtual bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = default;
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;
		// A box of size (scaled like its object) around the object's position on the screen.
		public override bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			Vector3 p = transform.position + center, s = transform.lossyScale;
			hitInfo = new RaycastHit { point = new Vector3(ray.origin.x, ray.origin.y, p.z), distance = p.z - ray.origin.z };
			return gameObject.activeInHierarchy && Math.Abs(ray.origin.x - p.x) <= Math.Abs(size.x * s.x) / 2 && Math.Abs(ray.origin.y - p.y) <= Math.Abs(size.y * s.y) / 2;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 force, torque;
		public void AddForce(Vector3 f) => force += f;
		public void AddTorque(float x, float y, float z) => torque += new Vector3(x, y, z);
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	public class Material
	{
		public Texture mainTexture;
		public Color color = Color.white;
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
	}
}
