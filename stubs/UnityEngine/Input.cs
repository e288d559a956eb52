// Stand-in for the Unity 4 engine's input, camera and screen (UnityEngine), written for this project's host; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Input
	{
		internal static bool[] held = new bool[3], down = new bool[3], up = new bool[3], pendDown = new bool[3], pendUp = new bool[3];
		internal static HashSet<KeyCode> pendKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		internal static void Reset()
		{
			foreach (bool[] a in new[] { held, down, up, pendDown, pendUp }) Array.Clear(a);
			pendKeys.Clear(); keys.Clear(); keysDown.Clear(); keysUp.Clear();
			mousePosition = Vector3.zero;
		}
		internal static void BeginFrame()
		{
			for (int i = 0; i < 3; i++) { down[i] = pendDown[i]; up[i] = pendUp[i]; pendDown[i] = pendUp[i] = false; }
			keys = new HashSet<KeyCode>(pendKeys); keysDown = new HashSet<KeyCode>(pendKeys); pendKeys.Clear();
		}
		internal static void EndFrame()
		{
			for (int i = 0; i < 3; i++) down[i] = up[i] = false;
			keysUp = keys; keys = new HashSet<KeyCode>(); keysDown.Clear();
		}
		public static bool GetMouseButton(int b) => held[b];
		public static bool GetMouseButtonDown(int b) => down[b];
		public static bool GetMouseButtonUp(int b) => up[b];
		static int Mouse(KeyCode k) => k >= KeyCode.Mouse0 && k <= KeyCode.Mouse2 ? k - KeyCode.Mouse0 : -1;
		/// <summary>
		/// Keyboard keys count as held only in the frame they were queued, so GetKey equals
		/// GetKeyDown and GetKeyUp fires the next frame; Unity keeps GetKey true while the key
		/// stays down.
		/// </summary>
		public static bool GetKey(KeyCode k) => Mouse(k) >= 0 ? held[Mouse(k)] : keys.Contains(k);
		public static bool GetKeyDown(KeyCode k) => Mouse(k) >= 0 ? down[Mouse(k)] : keysDown.Contains(k);
		public static bool GetKeyUp(KeyCode k) => Mouse(k) >= 0 ? up[Mouse(k)] : keysUp.Contains(k);
		/// <summary>
		/// Always 0 here, where Unity reads the named axis from its input settings.
		/// </summary>
		public static float GetAxis(string name) => 0;
		public static Touch[] touches => new Touch[0];
		public static int touchCount => 0;
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Exclaim = 33, DoubleQuote, Hash, Dollar, Ampersand = 38, Quote, LeftParen, RightParen, Asterisk, Plus, Comma, Minus, Period, Slash,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Colon = 58, Semicolon, Less, Equals, Greater, Question, At,
		LeftBracket = 91, Backslash, RightBracket, Caret, Underscore, BackQuote,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}

	public static class Screen
	{
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 960;
	}

	public sealed class Camera : Behaviour
	{
		public float depth;
		public static Camera main
		{
			get
			{
				Camera[] all = allCameras;
				// Falls back to the first enabled camera when none is tagged MainCamera; Unity
				// returns null then.
				return all.FirstOrDefault(c => c.gameObject.tag == "MainCamera") ?? all.FirstOrDefault();
			}
		}
		static Camera[] allCameras => Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Camera>().Where(c => c.enabled && !c.destroyed).ToArray();
		public Vector3 ScreenToWorldPoint(Vector3 p) { Vector3 c = transform.position; return new Vector3(p.x + c.x - Screen.width / 2f, p.y + c.y - Screen.height / 2f, p.z); }
		public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 c = transform.position; return new Vector3(p.x - c.x + Screen.width / 2f, p.y - c.y + Screen.height / 2f, p.z); }
		public Ray ScreenPointToRay(Vector3 p) { Vector3 w = ScreenToWorldPoint(p); return new Ray(new Vector3(w.x, w.y, -1000), Vector3.forward); }
		internal static Vector3 ToScreen(Vector3 world) { Camera c = main; return c != null ? c.WorldToScreenPoint(world) : new Vector3(world.x + Screen.width / 2f, world.y + Screen.height / 2f, world.z); }
	}
}
