// Stand-in for the engine's UnityEngine.Input: the keys and mouse button that the host sets for a frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		static readonly List<KeyCode> pressed = new List<KeyCode>();
		static bool mouseHeld;
		static bool mouseDown;
		static bool mouseUp;
		static bool? mouseNext;
		static Vector3 mouseNextPosition;

		public static Vector3 mousePosition { get; private set; }

		internal static void Reset()
		{
			held.Clear();
			down.Clear();
			up.Clear();
			pressed.Clear();
			mouseHeld = mouseDown = mouseUp = false;
			mouseNext = null;
			mousePosition = Vector3.zero;
		}

		internal static void Press(KeyCode key)
		{
			pressed.Add(key);
		}

		internal static void Mouse(Vector3 position, bool pressedDown)
		{
			mouseNext = pressedDown;
			mouseNextPosition = position;
		}

		// A pressed key is down for one frame and up the next.
		internal static void BeginFrame()
		{
			down.Clear();
			up.Clear();
			foreach (KeyCode key in held) {
				up.Add(key);
			}
			held.Clear();
			foreach (KeyCode key in pressed) {
				down.Add(key);
				held.Add(key);
				up.Remove(key);
			}
			pressed.Clear();
			mouseDown = mouseUp = false;
			if (mouseNext.HasValue) {
				mousePosition = mouseNextPosition;
				mouseDown = mouseNext.Value && !mouseHeld;
				mouseUp = !mouseNext.Value && mouseHeld;
				mouseHeld = mouseNext.Value;
				mouseNext = null;
			}
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		/// <summary>
		/// Only button 0 is tracked, so any other button number gives false here, while in Unity 1
		/// and 2 report the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
	}
}
