// Stand-in for Unity's input (UnityEngine.Input): the player sets the mouse, keys and the
// accelerometer; a pressed mouse is also touch 0. Coordinates have their origin bottom-left.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None, Escape, Space, Return, Backspace, Menu }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
		public int fingerId;
	}

	public static class Input
	{
		static bool pressed, wasPressed, wantPressed;
		static Vector3 wantPosition, lastPosition;
		static readonly HashSet<KeyCode> wantKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; private set; }
		public static Touch[] touches { get; private set; } = new Touch[0];
		public static int touchCount => touches.Length;
		public static Vector3 acceleration { get; set; }

		// What the player does: it holds until the next change.
		public static void SetMouse(float x, float y, bool down)
		{
			wantPosition = new Vector3(x, y, 0);
			wantPressed = down;
		}
		public static void PressKey(KeyCode key) => wantKeys.Add(key);

		internal static void BeginFrame()
		{
			wasPressed = pressed;
			pressed = wantPressed;
			lastPosition = mousePosition;
			mousePosition = wantPosition;
			keys.Clear();
			keys.UnionWith(wantKeys);
			wantKeys.Clear();
			if (pressed || wasPressed)
			{
				TouchPhase phase = !wasPressed ? TouchPhase.Began : !pressed ? TouchPhase.Ended : mousePosition != lastPosition ? TouchPhase.Moved : TouchPhase.Stationary;
				touches = new[] { new Touch { position = mousePosition, phase = phase } };
			}
			else touches = new Touch[0];
		}
		internal static void EndFrame() { }
		internal static void Reset()
		{
			pressed = wasPressed = wantPressed = false;
			wantKeys.Clear();
			keys.Clear();
			touches = new Touch[0];
			acceleration = Vector3.zero;
		}

		/// <summary>
		/// Only button 0 ever reads as pressed here; Unity also reports the right and middle
		/// buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && pressed && !wasPressed;
		public static bool GetMouseButton(int button) => button == 0 && pressed;
		public static bool GetMouseButtonUp(int button) => button == 0 && !pressed && wasPressed;
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		internal static bool MouseUp => !pressed && wasPressed;
		internal static bool MouseDown => pressed && !wasPressed;
	}
}
