// Stand-in for Unity's engine (UnityEngine): Input, read from a stand-in device that the host or a test presses
// (Input.Set*); nothing is pressed by default. Down/Up are true in the first frame after a change.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public sealed class Input
	{
		Input() { }
		// device state (what is held now), and the state seen in this frame and in the previous one
		static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
		static readonly HashSet<string> s_buttons = new HashSet<string>();
		static HashSet<KeyCode> s_keysNow = new HashSet<KeyCode>(), s_keysBefore = new HashSet<KeyCode>();
		static HashSet<string> s_buttonsNow = new HashSet<string>(), s_buttonsBefore = new HashSet<string>();
		static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
		static Vector3 s_mouse;
		static Touch[] s_touches = new Touch[0];

		public static bool GetKey(KeyCode key) { return s_keysNow.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_keysNow.Contains(key) && !s_keysBefore.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !s_keysNow.Contains(key) && s_keysBefore.Contains(key); }
		/// <summary>
		/// A button name that was never set gives false in this stub, unlike Unity, which throws an
		/// ArgumentException for a button not defined in the Input Manager.
		/// </summary>
		public static bool GetButton(string buttonName) { return s_buttonsNow.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return s_buttonsNow.Contains(buttonName) && !s_buttonsBefore.Contains(buttonName); }
		public static bool GetButtonUp(string buttonName) { return !s_buttonsNow.Contains(buttonName) && s_buttonsBefore.Contains(buttonName); }
		/// <summary>
		/// An axis that was never set gives 0 in this stub, unlike Unity, which throws an
		/// ArgumentException for an axis not set up in the Input Manager.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return s_axes.TryGetValue(axisName, out v) ? v : 0f; }
		public static bool anyKeyDown
		{
			get
			{
				foreach (KeyCode k in s_keysNow) if (!s_keysBefore.Contains(k)) return true;
				foreach (string b in s_buttonsNow) if (!s_buttonsBefore.Contains(b)) return true;
				return false;
			}
		}
		public static Vector3 mousePosition { get { return s_mouse; } }
		public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }

		// ---- the stand-in device ----
		public static void SetKey(KeyCode key, bool down) { if (down) s_keys.Add(key); else s_keys.Remove(key); }
		public static void SetButton(string buttonName, bool down) { if (down) s_buttons.Add(buttonName); else s_buttons.Remove(buttonName); }
		public static void SetAxis(string axisName, float value) { s_axes[axisName] = value; }
		public static void SetMousePosition(Vector3 position) { s_mouse = position; }
		public static void SetTouches(Touch[] touches) { s_touches = touches == null ? new Touch[0] : (Touch[])touches.Clone(); }

		internal static void NextFrame()
		{
			s_keysBefore = s_keysNow; s_keysNow = new HashSet<KeyCode>(s_keys);
			s_buttonsBefore = s_buttonsNow; s_buttonsNow = new HashSet<string>(s_buttons);
		}
		internal static void Clear()
		{
			s_keys.Clear(); s_buttons.Clear(); s_axes.Clear();
			s_keysNow.Clear(); s_keysBefore.Clear(); s_buttonsNow.Clear(); s_buttonsBefore.Clear();
			s_mouse = Vector3.zero; s_touches = new Touch[0];
		}
	}
}
