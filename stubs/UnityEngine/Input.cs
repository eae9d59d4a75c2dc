// Stand-in for UnityEngine.Input, Touch and TouchPhase: keys, mouse buttons and touches are set by the host
// (SetKey, SetMouseButton, SetTouches) for the next frame; Down and Up last one frame, touches one frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
		static Touch[] s_Touches = new Touch[0];
		static Vector3 s_MousePosition;

		// ---- set by the host (or tests) before a frame ----
		public static void SetKey(KeyCode key, bool held)
		{
			if (held && s_Held.Add(key)) s_Down.Add(key);
			else if (!held && s_Held.Remove(key)) s_Up.Add(key);
		}

		// button 0..6 = KeyCode.Mouse0..Mouse6
		public static void SetMouseButton(int button, bool held, Vector3 position)
		{
			s_MousePosition = position;
			SetKey(KeyCode.Mouse0 + button, held);
		}

		public static void SetTouches(Touch[] touches) { s_Touches = touches ?? new Touch[0]; }

		internal static void EndFrame()
		{
			s_Down.Clear();
			s_Up.Clear();
			s_Touches = new Touch[0];
		}

		internal static void Reset()
		{
			EndFrame();
			s_Held.Clear();
			s_MousePosition = new Vector3(0f, 0f, 0f);
		}

		// ---- read by the game ----
		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }

		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		public static Vector3 mousePosition { get { return s_MousePosition; } }

		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }

		// Keyboard axes from the arrow keys (and A/D, W/S); other axes (the scroll wheel) stay at rest.
		public static float GetAxis(string axisName)
		{
			switch (axisName)
			{
			case "Horizontal":
				return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
			case "Vertical":
				return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1f : 0f);
			default:
				return 0f;
			}
		}
	}
}
