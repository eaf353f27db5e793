// Stand-in for UnityEngine.Input (Unity engine core): keys, mouse buttons and axes fed by the host through StandInPlayer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>(), s_Release = new HashSet<KeyCode>();
		internal static Vector3 s_MousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0); // the pointer rests mid-screen until moved
		internal static Vector2 s_Scroll;

		internal static void Press(KeyCode k) { Set(k, true); s_Release.Add(k); }
		internal static void Set(KeyCode k, bool down)
		{
			if (down) { if (s_Held.Add(k)) s_Down.Add(k); }
			else if (s_Held.Remove(k)) s_Up.Add(k);
		}
		internal static void Click(int button) => Press(KeyCode.Mouse0 + button);
		internal static void EndFrame()
		{
			s_Down.Clear(); s_Up.Clear();
			foreach (KeyCode k in s_Release) if (s_Held.Remove(k)) s_Up.Add(k);
			s_Release.Clear();
			s_Scroll = Vector2.zero;
		}

		public static bool GetKey(KeyCode key) => s_Held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);
		public static bool GetKey(string name) => GetKey(Parse(name));
		public static bool GetKeyDown(string name) => GetKeyDown(Parse(name));
		public static bool GetKeyUp(string name) => GetKeyUp(Parse(name));
		/// <summary>
		/// A name that matches no key gives KeyCode.None, so it reads as not pressed; Unity throws
		/// an ArgumentException for an unknown key name.
		/// </summary>
		static KeyCode Parse(string name)
		{
			name = name.Trim().ToLowerInvariant();
			switch (name)
			{
				case "space": return KeyCode.Space; case "escape": return KeyCode.Escape; case "return": case "enter": return KeyCode.Return;
				case "up": return KeyCode.UpArrow; case "down": return KeyCode.DownArrow; case "left": return KeyCode.LeftArrow; case "right": return KeyCode.RightArrow;
				case "left shift": return KeyCode.LeftShift; case "right shift": return KeyCode.RightShift; case "left ctrl": return KeyCode.LeftControl; case "tab": return KeyCode.Tab;
			}
			if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
			return Enum.TryParse(name, true, out KeyCode k) ? k : KeyCode.None;
		}
		public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
		public static Vector3 mousePosition => s_MousePosition;
		public static Vector2 mouseScrollDelta => s_Scroll;
		public static bool anyKey => s_Held.Count > 0;
		public static bool anyKeyDown => s_Down.Count > 0;

		/// <summary>
		/// Unity's GetAxis eases toward the raw value using the axis settings; here it returns the
		/// raw value at once.
		/// </summary>
		public static float GetAxis(string axisName) => GetAxisRaw(axisName);
		public static float GetAxisRaw(string axisName)
		{
			// Only these names are known, and they are fixed in code; an unknown axis gives 0
			// here, where Unity throws an ArgumentException for an axis not set up in its input
			// settings.
			switch (axisName)
			{
				case "Horizontal": return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
				case "Vertical": return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1f : 0f);
				case "Mouse ScrollWheel": return s_Scroll.y;
				default: return 0f;
			}
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Percent = 37, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41, Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
	}
}
