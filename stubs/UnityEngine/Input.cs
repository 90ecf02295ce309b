// Stand-in for the Unity engine: not Unity's code. Input reads what the host holds (Host.Hold, Host.SetAxis,
// Host.SetJoystickNames); key down and up come from comparing this frame with the last.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's KeyCode, these members are numbered in order from zero, so their integer
	/// values differ.
	/// </summary>
	public enum KeyCode
	{
		None,
		Backspace,
		Tab,
		Return,
		Escape,
		Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
		JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9
	}

	public static class Input
	{
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static string[] joystickNames = new string[0];
		private static HashSet<KeyCode> now = new HashSet<KeyCode>();
		private static HashSet<KeyCode> before = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode key) { return now.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return now.Contains(key) && !before.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !now.Contains(key) && before.Contains(key); }
		/// <summary>
		/// Gives the host's value unchanged, with no smoothing; Unity eases keyboard axes over
		/// several frames.
		/// </summary>
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float value) ? value : 0f; }
		public static string[] GetJoystickNames() { return joystickNames; }

		internal static void NextFrame()
		{
			before = now;
			now = new HashSet<KeyCode>(held);
		}

		internal static void Reset()
		{
			held = new HashSet<KeyCode>();
			now = new HashSet<KeyCode>();
			before = new HashSet<KeyCode>();
			axes.Clear();
			joystickNames = new string[0];
		}
	}
}
