// Stand-in for the Unity engine: not Unity's code. The player's surroundings: a 1920x1080 monitor, not the
// editor; frames of a fixed 1/60 s; PlayerPrefs in memory (the host loads and saves them); logging.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		LinuxPlayer,
		WebGLPlayer
	}

	public static class Application
	{
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static void Quit()
		{
			Host.Log("[app] quit");
			Host.Quit = true;
		}
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}

	public static class Screen
	{
		private static bool full;

		public static int width { get; private set; }
		public static int height { get; private set; }
		public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080 }; } }

		public static bool fullScreen
		{
			get { return full; }
			set { SetResolution(width, height, value); }
		}

		/// <summary>Logs a change of the window's size or mode.</summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			if (width != Screen.width || height != Screen.height || fullscreen != full)
				Host.Log("[screen] " + width + "x" + height + (fullscreen ? " full screen" : " window"));
			Screen.width = width;
			Screen.height = height;
			full = fullscreen;
		}

		internal static void Reset()
		{
			width = 640;
			height = 576;
			full = false;
		}

		static Screen()
		{
			Reset();
		}
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue)
		{
			return ints.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			ints[key] = value;
		}
	}

	public static class Time
	{
		public static float deltaTime { get { return 1f / 60f; } }
		public static float time { get { return Host.frame / 60f; } }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Host.Log(message == null ? "Null" : message.ToString());
		}
	}
}
