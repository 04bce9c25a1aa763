// Stand-in for Unity's immediate GUI (UnityEngine.GUI, GUIUtility, GUIStyle, Event): groups,
// GUI.matrix and GUI.color as Unity applies them; a Button is true on the mouse-up inside it;
// (the button the mouse went down on, as Unity's hot control); the Repaint pass records every
// element drawn, so the player can print the screen.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum EventType { MouseDown, MouseUp, Repaint, Layout, Used }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum FontStyle { Normal, Bold }

	public class Event
	{
		public EventType type;
		public Vector2 mousePosition;
		public static Event current { get; internal set; } = new Event { type = EventType.Layout };
		public void Use() => type = EventType.Used;
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.white;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
		public int fontSize;
		public bool wordWrap;
		public Font font;
		public FontStyle fontStyle;
		public static GUIStyle none => new GUIStyle();
	}

	public class Font : Object { }

	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public GUIContent(string text) { this.text = text; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
	}

	// One element drawn in the last Repaint pass, in GUI coordinates (origin top-left).
	public class Drawn
	{
		public string kind, label;
		public Rect rect;
		public Vector2 center => new Vector2(rect.x + rect.width / 2, rect.y + rect.height / 2);
		public override string ToString() => $"{kind} \"{label}\" at {Mathf.RoundToInt(center.x)} {Mathf.RoundToInt(center.y)}";
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		static Vector2 offset;
		static Rect clip;
		static readonly Stack<(Vector2, Rect)> groups = new Stack<(Vector2, Rect)>();
		static List<Drawn> drawing = new List<Drawn>();
		static MonoBehaviour current;
		static int control;
		static (MonoBehaviour, int)? hot;
		public static IReadOnlyList<Drawn> drawn { get; private set; } = new List<Drawn>();

		internal static void Frame(IEnumerable<MonoBehaviour> behaviours)
		{
			var withGui = behaviours.Where(b => Engine.Find(b.GetType(), "OnGUI") != null).ToArray();
			Vector2 mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			// No Layout pass runs before these events here; Unity calls OnGUI with a Layout event
			// ahead of each one.
			if (Input.MouseDown) Pass(withGui, EventType.MouseDown, mouse);
			if (Input.MouseUp) Pass(withGui, EventType.MouseUp, mouse);
			drawing = new List<Drawn>();
			Pass(withGui, EventType.Repaint, mouse);
			drawn = drawing;
			if (!Input.GetMouseButton(0)) hot = null;
			Event.current = new Event { type = EventType.Layout };
		}
		static void Pass(MonoBehaviour[] behaviours, EventType type, Vector2 mouse)
		{
			Event.current = new Event { type = type, mousePosition = mouse };
			foreach (MonoBehaviour b in behaviours)
			{
				if (!b || !b.enabled || !b.gameObject.activeInHierarchy) continue;
				color = Color.white;
				matrix = Matrix4x4.identity;
				offset = Vector2.zero;
				clip = new Rect(-1e6f, -1e6f, 2e6f, 2e6f);
				groups.Clear();
				current = b;
				control = 0;
				b.Message("OnGUI", null);
			}
		}

		public static void BeginGroup(Rect position)
		{
			groups.Push((offset, clip));
			offset += new Vector2(position.x, position.y);
			clip = clip.Intersect(new Rect(offset.x, offset.y, position.width, position.height));
		}
		/// <summary>
		/// An EndGroup without a matching BeginGroup is ignored here; Unity logs an error for it.
		/// </summary>
		public static void EndGroup() { if (groups.Count > 0) (offset, clip) = groups.Pop(); }

		// Where a rect lands on the screen: the group's offset and clip, then GUI.matrix.
		static bool Place(Rect r, out Rect screen)
		{
			Rect v = new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height).Intersect(clip);
			screen = default;
			if (v.width <= 0 || v.height <= 0 || System.Math.Abs(matrix.det) < 1e-6f) return false;
			var ps = new[] { new Vector3(v.x, v.y), new Vector3(v.xMax, v.y), new Vector3(v.x, v.yMax), new Vector3(v.xMax, v.yMax) }.Select(p => matrix.MultiplyPoint(p)).ToArray();
			float x0 = ps.Min(p => p.x), y0 = ps.Min(p => p.y);
			screen = new Rect(x0, y0, ps.Max(p => p.x) - x0, ps.Max(p => p.y) - y0);
			return screen.width > 0.5f && screen.height > 0.5f;
		}
		static void Draw(string kind, string label, Rect r)
		{
			if (Event.current.type != EventType.Repaint || color.a <= 0.01f || !Place(r, out Rect screen)) return;
			drawing.Add(new Drawn { kind = kind, label = label, rect = screen });
		}
		static bool Hit(Rect r)
		{
			EventType type = Event.current.type;
			var id = (current, control++);
			if (type != EventType.MouseUp && type != EventType.MouseDown || System.Math.Abs(matrix.det) < 1e-6f) return false;
			Vector2 p = matrix.inverse.MultiplyPoint(Event.current.mousePosition);
			if (!clip.Contains(p) || !new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height).Contains(p)) return false;
			Event.current.Use();
			if (type == EventType.MouseDown) hot = id;
			return type == EventType.MouseUp && hot == id;
		}
		static string Label(string text, Texture image, GUIStyle style) =>
			!string.IsNullOrEmpty(text) ? text : image ? Name(image) : style?.normal.background ? Name(style.normal.background) : "";
		static string Name(Texture t) => t.name != "" ? t.name : $"{t.width}x{t.height}";

		public static bool Button(Rect position, string text, GUIStyle style) => Button(position, new GUIContent(text), style);
		public static bool Button(Rect position, Texture image, GUIStyle style) => Button(position, new GUIContent("", image), style);
		public static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			Draw("Button", Label(content.text, content.image, style), position);
			return Hit(position);
		}
		public static void Box(Rect position, string text, GUIStyle style) => Box(position, new GUIContent(text), style);
		public static void Box(Rect position, Texture image, GUIStyle style) => Box(position, new GUIContent("", image), style);
		public static void Box(Rect position, GUIContent content, GUIStyle style) => Draw("Box", Label(content.text, content.image, style), position);
		public static void Label(Rect position, string text, GUIStyle style) => Label(position, new GUIContent(text), style);
		public static void Label(Rect position, GUIContent content, GUIStyle style) => Draw("Label", Label(content.text, content.image, style), position);
		/// <summary>
		/// The scale mode is ignored and the whole position is recorded; in Unity, ScaleToFit keeps
		/// the texture's aspect and can draw into less of the rect.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode = ScaleMode.StretchToFill) => Draw("Texture", image ? Name(image) : "", position);
		// A part of a texture: the part is named too, so that two parts of one atlas differ.
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) =>
			Draw("Texture", image ? $"{image.name}[{texCoords.x:0.##},{texCoords.y:0.##}]" : "", position);

		internal static void Rotate(float angle, Vector2 pivot)
		{
			double r = angle * System.Math.PI / 180;
			float cos = (float)System.Math.Cos(r), sin = (float)System.Math.Sin(r);
			Around(Matrix4x4.Affine(cos, sin, -sin, cos, 0, 0), pivot);
		}
		internal static void Around(Matrix4x4 m, Vector2 pivot)
		{
			Vector2 p = pivot + offset;
			matrix = Matrix4x4.Affine(1, 0, 0, 1, p.x, p.y) * m * Matrix4x4.Affine(1, 0, 0, 1, -p.x, -p.y) * matrix;
		}
	}

	public static class GUIUtility
	{
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint) => GUI.Around(Matrix4x4.Affine(scale.x, 0, 0, scale.y, 0, 0), pivotPoint);
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) => GUI.Rotate(angle, pivotPoint);
	}
}
