// Stand-in for the Unity engine's object model (UnityEngine): objects, game objects with
// components, the transform hierarchy, MonoBehaviour messages, Invoke and coroutines,
// Instantiate, Destroy and scenes, driven by Engine.Frame on simulated time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		public virtual string name { get => _name; set => _name = value; }
		internal bool destroyed;

		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool an = !a, bn = !b;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name;

		public static Object Instantiate(Object original) => Engine.Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);
		public static void Destroy(Object obj) { if (obj) Engine.doomed.Add(obj); }
		public static void Destroy(Object obj, float t) { if (obj) Engine.later.Add((obj, Time.time + t)); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go) go.transform.root.gameObject.kept = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true, kept, prefab;
		public Transform transform { get; }

		/// <summary>
		/// A GameObject made with no name is called "GameObject" in this stub, while Unity names it
		/// "New Game Object".
		/// </summary>
		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool active
		{
			get => activeSelf;
			set
			{
				if (activeSelf == value) return;
				if (!value) Engine.Sleep(this);
				activeSelf = value;
				if (value) Engine.Wake(this);
			}
		}
		public bool activeInHierarchy => activeSelf && !prefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActiveRecursively(bool state)
		{
			foreach (Transform child in transform.children.ToArray()) child.gameObject.SetActiveRecursively(state);
			active = state;
		}

		public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault(c => (c as Object));
		public T[] GetComponents<T>() where T : class => components.OfType<T>().Where(c => (c as Object)).ToArray();
		public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy) Engine.Wake(this);
			return c;
		}

		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		/// <summary>
		/// Only an exact name match is found here; Unity also accepts a path containing '/' and
		/// walks the hierarchy by it.
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy && !o.destroyed);

		public void SendMessage(string methodName, object value = null)
		{
			// A message that no script handles is dropped silently here, whereas Unity's
			// SendMessage by default logs an error when it finds no receiver.
			foreach (Component c in components.ToArray()) if (c is MonoBehaviour b && b) b.Message(methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() where T : class => gameObject.GetComponents<T>();
		public Renderer renderer => gameObject.renderer;
		public Collider collider => gameObject.collider;
		public Rigidbody rigidbody => gameObject.rigidbody;
	}

	public class Transform : Component, IEnumerable
	{
		Vector3 lp, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 lossyScale => _parent == null ? ls : Vector3.Scale(_parent.lossyScale, ls);
		public Vector3 position
		{
			get => _parent == null ? lp : _parent.TransformPoint(lp);
			set => lp = _parent == null ? value : _parent.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => _parent == null ? lr : _parent.rotation * lr;
			set => lr = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
		}
		public Vector3 eulerAngles => rotation.eulerAngles;
		public Transform root => _parent == null ? this : _parent.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		// Setting the parent keeps the world position, rotation and scale, as in Unity.
		public Transform parent
		{
			get => _parent;
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				_parent?.children.Remove(this);
				_parent = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				ls = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
				if (value != null && gameObject.activeInHierarchy) Engine.Wake(gameObject);
			}
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}
		public void Rotate(float x, float y, float z) => lr = lr * Quaternion.Euler(x, y, z);
		public void Rotate(Vector3 euler) => Rotate(euler.x, euler.y, euler.z);
		public void Translate(Vector3 v) => position += rotation * v;
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get => _enabled;
			set
			{
				_enabled = value;
				// Disabling sends no OnDisable here, unlike Unity, which calls OnDisable when a
				// behaviour is disabled.
				if (!value) enabledCalled = false;
				else if (gameObject != null && gameObject.activeInHierarchy) Engine.Wake(gameObject);
			}
		}
		internal bool awoken, enabledCalled, started;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine
	{
		internal string name;
		internal IEnumerator routine;
		internal float resumeAt;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal readonly List<(string name, float at, float repeat)> invokes = new List<(string, float, float)>();

		public void Invoke(string methodName, float time) => invokes.Add((methodName, Time.time + time, -1));
		public void InvokeRepeating(string methodName, float time, float repeatRate) => invokes.Add((methodName, Time.time + time, repeatRate));
		public void CancelInvoke() => invokes.Clear();
		public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.name == methodName);

		public Coroutine StartCoroutine(string methodName, object value = null) => StartCoroutine((IEnumerator)Call(methodName, value), methodName);
		public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);
		Coroutine StartCoroutine(IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { name = name, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in coroutines.Where(c => c.name == methodName)) c.done = true;
		}
		public void StopAllCoroutines() { foreach (Coroutine c in coroutines) c.done = true; }

		internal void Step(Coroutine c)
		{
			if (c.done) return;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Engine.Log(e); more = false; }
			if (!more) { c.done = true; return; }
			object y = c.routine.Current;
			// Any yield other than WaitForSeconds resumes on the next frame; Unity waits for a
			// yielded Coroutine to finish, which this stub does not do.
			c.resumeAt = y is WaitForSeconds w ? Time.time + w.seconds : Time.time + 1e-4f;
		}

		internal void Tick()
		{
			// Frame calls Tick only for enabled behaviours, so Invoke and coroutines pause while a
			// script is disabled; Unity keeps both running on a disabled MonoBehaviour.
			for (int i = 0; i < invokes.Count && this; i++)
			{
				var inv = invokes[i];
				if (inv.at > Time.time) continue;
				if (inv.repeat >= 0) invokes[i] = (inv.name, inv.at + Math.Max(inv.repeat, Time.step), inv.repeat);
				else invokes.RemoveAt(i--);
				Message(inv.name, null);
			}
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && c.resumeAt <= Time.time && this && gameObject.activeInHierarchy) Step(c);
			coroutines.RemoveAll(c => c.done);
		}

		// Messages by name reach private methods too; a method that returns IEnumerator starts as a coroutine.
		internal void Message(string methodName, object value)
		{
			MethodInfo m = Engine.Find(GetType(), methodName);
			if (m == null) return;
			object r = null;
			try { r = Engine.Invoke(this, m, value); }
			catch (Exception e) { Engine.Log(e); }
			if (r is IEnumerator routine) StartCoroutine(routine, methodName);
		}
		internal object Call(string methodName, object value)
		{
			MethodInfo m = Engine.Find(GetType(), methodName) ?? throw new MissingMethodException(GetType().Name, methodName);
			return Engine.Invoke(this, m, value);
		}
	}

	public static class Time
	{
		/// <summary>
		/// Each frame advances time by this fixed step, and realtimeSinceStartup follows it too,
		/// unlike Unity, which measures real frame time and real elapsed time.
		/// </summary>
		public const float step = 1f / 30f;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1f;
		public static float timeSinceLevelLoad { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size and dpi are fixed here, where Unity reports those of the real display.
		/// </summary>
		public static int width = 480, height = 800;
		public static float dpi = 260;
	}

	public static class Application
	{
		// The scenes that the player knows, by name: each builds its objects.
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isLoadingLevel => Engine.nextScene != null;
		public static bool CanStreamedLevelBeLoaded(string name) => scenes.ContainsKey(name);
		public static bool quit { get; private set; }
		public static void LoadLevel(string name)
		{
			if (!scenes.ContainsKey(name)) throw new ArgumentException("no scene named " + name);
			Engine.nextScene = name;
		}
		/// <summary>
		/// Quit only saves and raises the flag here; Unity ends the player.
		/// </summary>
		public static void Quit() { PlayerPrefs.Save(); quit = true; }
		internal static void Reset() => quit = false;
	}

	// The frame loop of the engine stand-in.
	public static class Engine
	{
		// As in Unity, an exception in a script is logged and the game goes on.
		public static readonly List<Exception> errors = new List<Exception>();
		internal static void Log(Exception e)
		{
			errors.Add(e);
			Console.Error.WriteLine(e);
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static readonly List<(Object obj, float at)> later = new List<(Object, float)>();
		internal static string nextScene;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static IEnumerable<GameObject> Objects => objects.Where(o => o.activeInHierarchy && !o.destroyed);

		internal static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(type, name)] = m;
		}
		internal static object Invoke(object target, MethodInfo m, object value)
		{
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				return m.Invoke(target, ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
			}
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}
		static void Send(Behaviour b, string name, object value = null)
		{
			if (b is MonoBehaviour mb) mb.Message(name, value);
		}

		// Awake and OnEnable for what has just become active.
		internal static void Wake(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray())
			{
				if (!b || !go.activeInHierarchy) continue;
				if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
				if (b.enabled && !b.enabledCalled && b) { b.enabledCalled = true; Send(b, "OnEnable"); }
			}
			foreach (Transform child in go.transform.children.ToArray()) Wake(child.gameObject);
		}

		// What goes inactive stops its coroutines and is enabled again when it comes back, as in Unity.
		internal static void Sleep(GameObject go)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>())
			{
				b.enabledCalled = false;
				b.StopAllCoroutines();
			}
			foreach (Transform child in go.transform.children) Sleep(child.gameObject);
		}

		// A prefab: a template that is never updated, only cloned.
		public static T Prefab<T>(T root, bool keep = false) where T : Object
		{
			GameObject go = root as GameObject ?? (root as Component).gameObject;
			go.prefab = true;
			go.kept = keep;
			return root;
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = Copy(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (Component c in map.Values.OfType<Component>()) Remap(c, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			copy.prefab = false;
			Wake(copy);
			return map[original];
		}
		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name) { activeSelf = source.activeSelf, prefab = true };
			map[source] = go;
			map[source.transform] = go.transform;
			if (parent != null) go.transform.parent = parent;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || !c) continue;
				Component k = (Component)MemberwiseCloneMethod.Invoke(c, null);
				k.gameObject = go;
				if (k is MonoBehaviour mb) { mb.coroutines.Clear(); mb.invokes.Clear(); }
				if (k is Behaviour b) b.awoken = b.enabledCalled = b.started = false;
				go.components.Add(k);
				map[c] = k;
			}
			foreach (Transform child in source.transform.children) Copy(child.gameObject, go.transform, map).prefab = false;
			go.prefab = false;
			return go;
		}
		static readonly MethodInfo MemberwiseCloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		// References inside the copy point into the copy.
		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out Object m)) f.SetValue(c, m);
					else if (v is Array a && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
					{
						Array n = (Array)a.Clone();
						for (int i = 0; i < n.Length; i++)
							if (n.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) n.SetValue(me, i);
						f.SetValue(c, n);
					}
				}
		}

		static IEnumerable<MonoBehaviour> Live() =>
			objects.Where(o => o.activeInHierarchy && !o.destroyed).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b && b.enabled).ToArray();

		// One frame: Start, Update, Invoke and coroutines, OnGUI, then what was destroyed or loaded.
		public static void Frame()
		{
			// No FixedUpdate or LateUpdate is ever sent in this stub, though Unity calls both each
			// frame.
			Time.frameCount++;
			Time.deltaTime = Time.step * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			Time.realtimeSinceStartup += Time.step;
			Input.BeginFrame();
			IEnumerable<MonoBehaviour> live = Live();
			foreach (MonoBehaviour b in live) if (!b.started && b && b.gameObject.activeInHierarchy) { b.started = true; Send(b, "Start"); }
			foreach (MonoBehaviour b in live) if (b.started && b && b.gameObject.activeInHierarchy) Send(b, "Update");
			foreach (MonoBehaviour b in live) if (b && b.gameObject.activeInHierarchy) b.Tick();
			GUI.Frame(Live());
			EndFrame();
			Input.EndFrame();
		}

		static void EndFrame()
		{
			doomed.AddRange(later.Where(l => l.at <= Time.time).Select(l => l.obj));
			later.RemoveAll(l => l.at <= Time.time);
			while (doomed.Count > 0)
			{
				Object[] now = doomed.ToArray();
				doomed.Clear();
				foreach (Object o in now) Kill(o);
			}
			objects.RemoveAll(o => o.destroyed);
			if (nextScene != null)
			{
				string name = nextScene;
				foreach (GameObject go in objects.Where(o => !o.transform.root.gameObject.kept).ToArray()) Kill(go);
				objects.RemoveAll(o => o.destroyed);
				Application.loadedLevelName = name;
				Time.timeSinceLevelLoad = 0;
				Application.scenes[name]();
				nextScene = null;
				// The level index passed is always 0 here, while Unity passes the index of the
				// level just loaded.
				foreach (MonoBehaviour b in Live()) Send(b, "OnLevelWasLoaded", 0);
			}
		}

		/// <summary>
		/// Destruction sends no OnDisable or OnDestroy here, unlike Unity, which calls both.
		/// </summary>
		static void Kill(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
				foreach (Component c in go.components) c.destroyed = true;
				go.transform.parent?.children.Remove(go.transform);
				go.destroyed = true;
			}
			else if (o is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}

		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour b in Live()) Send(b, "OnApplicationPause", paused);
		}

		// A fresh start: nothing in the scene, time and input at zero.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) Kill(go);
			objects.Clear();
			doomed.Clear();
			later.Clear();
			errors.Clear();
			nextScene = null;
			Time.time = Time.timeSinceLevelLoad = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
			Time.frameCount = 0;
			Application.Reset();
			Input.Reset();
			Resources.Reset();
		}

		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds - 1e-4f; t += Time.step) Frame();
		}
	}
}
