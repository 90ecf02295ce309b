using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does the engine's part: registers the stand-in scenes, loads the title and runs frames of 1/60 s
/// from commands read on standard input, printing the screen as text after each one.
/// </summary>
public static class Program
{
	private const string PrefsFile = "PlayerPrefs.txt";

	/// <summary>
	/// The arguments are the names of the connected gamepads, as a device would give them.
	/// </summary>
	public static void Main(string[] args)
	{
		RegisterScenes();
		Host.SetJoystickNames(args);
		Host.LoadPrefs(PrefsFile);
		Host.Load("TitleScreen");
		Host.Step();
		Console.WriteLine(Describe());
		string line;
		while (!Host.Quit && (line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "" || line.StartsWith("#"))
				continue;
			Console.WriteLine("> " + line);
			try
			{
				Run(line);
			}
			catch (Exception e)
			{
				Console.WriteLine("[error] " + e);
			}
			Host.SavePrefs(PrefsFile);
			Console.WriteLine(Describe());
		}
	}

	/// <summary>
	/// The scenes Unity would load from scene files.
	/// </summary>
	public static void RegisterScenes()
	{
		Host.RegisterScene("TitleScreen", () =>
		{
			Prefabs.CreateGameManager();
			new GameObject("TitleScreen").AddComponent<TitleScreen>();
		});
		Host.RegisterScene("IntroScreen", () => new GameObject("IntroScreen").AddComponent<IntroScreen>());
		Host.RegisterScene("CreditsScreen", () => new GameObject("CreditsScreen").AddComponent<CreditsScreen>());
		Host.RegisterScene("Level", Level.Build);
	}

	/// <summary>
	/// Runs one command: "KEY[+KEY...] [N]" holds keys for N frames and lets go for one, "wait S"
	/// runs S seconds, "axis NAME VALUE" sets a gamepad axis, "seed N" seeds the random numbers.
	/// </summary>
	public static void Run(string command)
	{
		string[] words = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds))
		{
			Frames((int)Math.Round(seconds * 60));
			return;
		}
		if (words[0] == "seed" && words.Length == 2 && int.TryParse(words[1], out int seed))
		{
			UnityEngine.Random.InitState(seed);
			return;
		}
		if (words[0] == "axis" && words.Length == 3 && float.TryParse(words[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float value))
		{
			Host.SetAxis(words[1], value);
			return;
		}
		var keys = new List<KeyCode>();
		int frames = 1;
		foreach (string name in words[0].Split('+'))
		{
			if (!Enum.TryParse(name, out KeyCode key) || !Enum.IsDefined(key))
			{
				Console.WriteLine("unknown key or command: " + command);
				return;
			}
			keys.Add(key);
		}
		if (words.Length > 2 || (words.Length == 2 && !int.TryParse(words[1], out frames)))
		{
			Console.WriteLine("unknown key or command: " + command);
			return;
		}
		Host.Hold(keys.ToArray());
		Frames(frames);
		Host.Hold();
		Frames(1);
	}

	private static void Frames(int count)
	{
		for (int i = 0; i < count && !Host.Quit; i++)
			Host.Step();
	}

	/// <summary>
	/// The screen as text: the scene and game state, the fade, the player, then each text that shows
	/// from top to bottom, the interaction icon and the frame rate.
	/// </summary>
	public static string Describe()
	{
		var general = GameManager.General;
		var cam = general.camera;
		string screen = "[" + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "] " + general.state;
		var fade = cam.transform.Find("Interface/Fade").GetComponent<SpriteRenderer>().color;
		if (fade.a > 0)
			screen += ", fade " + (fade.r == 0 ? "black " : "white ") + fade.a.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
		if (general.player != null)
		{
			var p = general.player;
			screen += "\nplayer " + p.transform.position.x + "," + p.transform.position.y + " " + p.direction + " " + p.state + " " + p.shape + " in " + GameManager.Scene.currentPart?.name;
		}

		// Each text with its place, so they can be listed from the top of the screen down.
		var texts = new List<(float y, float x, string text)>();
		var arrows = new[] { GameManager.Interface.menu.transform.Find("Arrow"), GameManager.Interface.inputBox.transform.Find("Arrow") }.Where(a => a.gameObject.activeInHierarchy);
		foreach (var label in cam.GetComponentsInChildren<UILabel>())
		{
			string text = label.text;
			Vector3 start = label.lettersAnchor.position;
			foreach (var arrow in arrows)
			{
				int index = Mathf.RoundToInt((arrow.position.x + 8 - start.x) / 8);
				if (Math.Abs(arrow.position.y - start.y) < 1 && index >= 0 && index <= text.Length && arrow.parent == label.transform.parent.parent)
					text = text.Insert(index, ">");
			}
			texts.Add((start.y, start.x, text));
		}
		var dialogBox = GameManager.Interface.dialogBox;
		if (dialogBox.gameObject.activeInHierarchy)
		{
			foreach (var line in dialogBox.transform.Find("Lines").GetComponentsInChildren<Transform>().Where(t => t.name.StartsWith("Line ")))
			{
				string text = new string(Enumerable.Range(0, line.childCount).Select(i => line.GetChild(i).GetComponent<SpriteRenderer>()).Select(l => l.enabled && l.sprite != null ? l.name[0] : ' ').ToArray()).TrimEnd();
				if (text != "")
					texts.Add((line.position.y, line.position.x, text));
			}
		}
		var inputBox = GameManager.Interface.inputBox;
		if (inputBox.gameObject.activeInHierarchy)
		{
			var panel = inputBox.transform.Find("ResultPanel");
			texts.Add((panel.position.y, panel.position.x, "[" + string.Concat(panel.GetComponentsInChildren<SpriteRenderer>().Skip(1).Select(d => d.name.Length == 1 ? d.name : "_")) + "]"));
		}
		// Texts on one row share a line, each at its column of 8 pixels from the screen's left edge.
		float left = cam.transform.Find("Interface").position.x;
		foreach (var row in texts.GroupBy(t => Mathf.RoundToInt(t.y)).OrderByDescending(r => r.Key))
		{
			string line = "";
			foreach (var t in row.OrderBy(t => t.x))
				line = line.PadRight(Math.Max(0, Mathf.RoundToInt((t.x - left) / 8) - (t.text.StartsWith(">") ? 1 : 0))) + t.text;
			screen += "\n  " + line;
		}
		if (general.player != null && general.player.interactionIcon.gameObject.activeInHierarchy)
			screen += "\nicon " + general.player.interactionIcon.GetComponent<SpriteAnimation>().clip?.name;
		foreach (string label in Host.GuiLabels)
			screen += "\nframe rate " + label;
		return screen;
	}
}
