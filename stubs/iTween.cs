// Stand-in for iTween: each tween is a component on its target that runs on scaled time with
// its ease, calls onstart/onupdate/oncomplete by name (or an Action<object> for onupdate) on
// their targets, and moves, scales or turns the object. Stop, Pause, Resume and Count as iTween's.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// Each tween is its own component on the target: Launch stores the arguments, Update counts down
/// the delay, calls Begin once to capture start values, applies eased progress each frame, then
/// Finish removes the component and fires oncomplete. Unlike iTween, time is always scaled, and
/// keys such as ignoretimescale, islocal and looptype are ignored.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInQuart, easeOutQuint, easeInExpo, easeOutExpo, easeInOutExpo, easeOutBounce, easeOutElastic, spring }

	enum Kind { Value, Move, Scale, RotateBy, ShakeRotation, ShakeScale, PunchRotation }

	Kind kind;
	Hashtable args;
	float delay, time = 1, elapsed;
	bool begun, paused;
	EaseType ease = EaseType.easeOutExpo;
	Vector3 startVector, endVector;
	Quaternion startRotation;
	float from, to;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		if (args["time"] != null) t.time = Convert.ToSingle(args["time"]);
		if (args["delay"] != null) t.delay = Convert.ToSingle(args["delay"]);
		if (args["easetype"] is EaseType e) t.ease = e;
		else if (args["easetype"] is string s) t.ease = (EaseType)Enum.Parse(typeof(EaseType), s);
		else if (kind == Kind.ShakeRotation || kind == Kind.ShakeScale || kind == Kind.PunchRotation) t.ease = EaseType.linear;
	}

	public static void ValueTo(GameObject target, Hashtable args) => Launch(target, Kind.Value, args);
	public static void MoveTo(GameObject target, Hashtable args) => Launch(target, Kind.Move, args);
	public static void MoveTo(GameObject target, Vector3 position, float time) => MoveTo(target, Hash("position", position, "time", time));
	public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, Kind.Scale, args);
	public static void ScaleTo(GameObject target, Vector3 scale, float time) => ScaleTo(target, Hash("scale", scale, "time", time));
	public static void RotateBy(GameObject target, Hashtable args) => Launch(target, Kind.RotateBy, args);
	public static void ShakeRotation(GameObject target, Hashtable args) => Launch(target, Kind.ShakeRotation, args);
	public static void ShakeScale(GameObject target, Hashtable args) => Launch(target, Kind.ShakeScale, args);
	public static void PunchRotation(GameObject target, Hashtable args) => Launch(target, Kind.PunchRotation, args);

	static iTween[] All() => Engine.Objects.SelectMany(o => o.GetComponents<iTween>()).Where(t => t.enabled).ToArray();
	public static int Count() => All().Length;
	public static void Stop() { foreach (iTween t in All()) t.Finish(false); }
	public static void Stop(GameObject target) { foreach (iTween t in target.GetComponents<iTween>()) t.Finish(false); }
	public static void Pause() { foreach (iTween t in All()) t.paused = true; }
	public static void Resume() { foreach (iTween t in All()) t.paused = false; }

	float Amount(string axis) => args[axis] != null ? Convert.ToSingle(args[axis]) : 0;

	void Begin()
	{
		begun = true;
		startVector = kind == Kind.Move ? transform.position : transform.localScale;
		startRotation = transform.localRotation;
		// Position and scale must be a Vector3 in this stub, whereas iTween also accepts a
		// Transform or separate x, y, z keys.
		if (kind == Kind.Move) endVector = (Vector3)args["position"];
		else if (kind == Kind.Scale) endVector = (Vector3)args["scale"];
		else if (kind == Kind.Value) { from = Convert.ToSingle(args["from"]); to = Convert.ToSingle(args["to"]); }
		Callback("onstart", null);
	}

	void Update()
	{
		if (paused || !begun && (delay -= Time.deltaTime) > 0) return;
		if (!begun) Begin();
		elapsed += Time.deltaTime;
		float p = time <= 0 ? 1 : Math.Min(elapsed / time, 1);
		Apply(p);
		if (p >= 1) Finish(true);
	}

	void Apply(float p)
	{
		float e = Ease(ease, p);
		switch (kind)
		{
			case Kind.Value:
				float v = from + (to - from) * e;
				if (args["onupdate"] is Action<object> a) a(v);
				else Callback("onupdate", v);
				break;
			case Kind.Move: transform.position = Vector3.Lerp(startVector, endVector, e); break;
			case Kind.Scale: transform.localScale = Vector3.Lerp(startVector, endVector, e); break;
			case Kind.RotateBy: transform.localRotation = startRotation * Quaternion.Euler(Amount("x") * 360 * e, Amount("y") * 360 * e, Amount("z") * 360 * e); break;
			// Shakes and punches read only the x, y and z keys, not iTween's amount vector, and
			// cover fewer axes than iTween. Rotation shakes and punches turn about z alone, and
			// scale shakes leave z unchanged.
			case Kind.ShakeRotation:
				transform.localRotation = p >= 1 ? startRotation : startRotation * Quaternion.Euler(0, 0, Amount("z") * (1 - p) * UnityEngine.Random.Range(-1f, 1f));
				break;
			case Kind.ShakeScale:
				float k = p >= 1 ? 0 : (1 - p) * UnityEngine.Random.Range(-1f, 1f);
				transform.localScale = startVector + new Vector3(Amount("x") * k, Amount("y") * k, 0);
				break;
			case Kind.PunchRotation:
				transform.localRotation = startRotation * Quaternion.Euler(0, 0, Amount("z") * (float)(Math.Sin(p * Math.PI * 4) * (1 - p)));
				break;
		}
	}

	void Finish(bool complete)
	{
		if (!this) return;
		Destroy(this);
		enabled = false;
		if (complete) Callback("oncomplete", null);
	}

	void Callback(string name, object value)
	{
		if (!(args[name] is string method)) return;
		GameObject target = args[name + "target"] as GameObject ?? gameObject;
		if (target) target.SendMessage(method, value ?? args[name + "params"]);
	}

	static float Ease(EaseType ease, float t)
	{
		switch (ease)
		{
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return t * (2 - t);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
			case EaseType.easeInQuart: return t * t * t * t;
			case EaseType.easeOutQuint: return 1 - (float)Math.Pow(1 - t, 5);
			case EaseType.easeInExpo: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
			case EaseType.easeOutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
			case EaseType.easeInOutExpo: return t <= 0 ? 0 : t >= 1 ? 1 : t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2 : (2 - (float)Math.Pow(2, -20 * t + 10)) / 2;
			case EaseType.easeOutBounce:
				if (t < 1 / 2.75f) return 7.5625f * t * t;
				if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
			case EaseType.easeOutElastic: return t <= 0 ? 0 : t >= 1 ? 1 : (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * 2 * Math.PI / 3) + 1);
			case EaseType.spring: return (float)((Math.Sin(t * Math.PI * (0.2 + 2.5 * t * t * t)) * Math.Pow(1 - t, 2.2) + t) * (1 + 1.2 * (1 - t)));
			default: return t;
		}
	}
}
