using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds in code what Unity keeps as prefabs: the GameManager object, the camera rig with the
/// interface, and the player. The camera and player are templates that GeneralController copies.
/// </summary>
public static class Prefabs
{
	private static GameObject cameraPrefab;
	private static GameObject playerPrefab;

	/// <summary>
	/// The GameManager object that the first scene holds, with its seven controllers.
	/// </summary>
	public static GameObject CreateGameManager()
	{
		// Templates are built once; Host.Reset destroys them, and then they are built again.
		if (cameraPrefab == null)
			cameraPrefab = Host.Prefab(CreateCamera);
		if (playerPrefab == null)
			playerPrefab = Host.Prefab(CreatePlayer);

		var gameManager = new GameObject("GameManager");
		gameManager.AddComponent<GameManager>();
		var general = gameManager.AddComponent<GeneralController>();
		general.textsXML = Resources.Load<TextAsset>("Data/Texts");
		general.eventsXML = Resources.Load<TextAsset>("Data/Events");
		general.cameraPrefab = cameraPrefab;
		general.playerPrefab = playerPrefab;
		gameManager.AddComponent<SceneController>();
		gameManager.AddComponent<InterfaceController>();
		gameManager.AddComponent<InputController>();
		gameManager.AddComponent<EventController>();
		gameManager.AddComponent<RenderingController>();
		gameManager.AddComponent<AudioController>();
		return gameManager;
	}

	/// <summary>
	/// The camera rig: Cam on the root, the camera with the pixel renderer, and the interface, whose
	/// origin is the top left corner of the 160x144 screen.
	/// </summary>
	public static GameObject CreateCamera()
	{
		var rig = new GameObject("Cam");
		var cam = rig.AddComponent<Cam>();
		cam.waveMaterial = new Material();
		cam.waveMaterial.SetFloat("_Width", 0.0f);

		var camera = Child(rig.transform, "Camera", Vector3.back);
		camera.AddComponent<Camera>();
		var pixelRenderer = camera.AddComponent<PixelRenderer>();
		typeof(PixelRenderer).GetField("nativeResolution", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pixelRenderer, new Vector2(160, 144));
		pixelRenderer.postEffect = new Material();

		var ui = Child(rig.transform, "Interface", new Vector3(-80, 72)).transform;
		Child(ui, "Fade", Vector3.zero).AddComponent<SpriteRenderer>().color = Color.clear;

		// Each label sits on the row that Menu's arrow position and spacing give it.
		var menu = Child(ui, "Menu", Vector3.zero);
		menu.AddComponent<Menu>();
		Child(Child(menu.transform, "Arrow", Vector3.zero).transform, "Graphics", Vector3.zero).AddComponent<SpriteRenderer>();
		Labels(Child(menu.transform, "Main", Vector3.zero).transform, 52, -44, 16, "New game", "Options", "Credits", "Exit");
		Labels(Child(menu.transform, "Pause", Vector3.zero).transform, 48, -52, 16, "Resume", "Options", "Quit");
		var options = Child(menu.transform, "Options", Vector3.zero).transform;
		Labels(options, 16, -8, 24, "Full screen", "Screen size", "Palette", "Sound", "Music", "Back");
		string[] values = { "FullscreenValue", "ScreenSizeValue", "ColorPaletteValue", "SoundValue", "MusicValue" };
		for (int i = 0; i < values.Length; i++)
			Label(options, values[i], new Vector3(152, -8 - i * 24), "", TextAlignment.Right);
		var quit = Child(menu.transform, "Quit", Vector3.zero).transform;
		Label(quit, "Question", new Vector3(80, -56), "Really quit?", TextAlignment.Center);
		Labels(quit, 68, -80, 16, "Yes", "No");

		// Two lines of text show at a time in the box at the bottom of the screen.
		var dialogBox = Child(ui, "DialogBox", new Vector3(0, -96));
		dialogBox.AddComponent<DialogBox>();
		Child(dialogBox.transform, "Arrow", new Vector3(144, -33)).AddComponent<SpriteRenderer>();
		foreach (string talker in new[] { "You", "Magickey", "Guy", "Phone" })
			Label(dialogBox.transform, "Name" + talker, new Vector3(8, 8), talker);

		// The keypad's keys are 16 pixels apart, each to the right of the arrow's place.
		var inputBox = Child(ui, "InputBox", Vector3.zero);
		inputBox.AddComponent<InputBox>().digitSprites = Resources.LoadAll<Sprite>("Graphics/Digits");
		Child(Child(inputBox.transform, "Arrow", Vector3.zero).transform, "Graphics", Vector3.zero).AddComponent<SpriteRenderer>();
		Labels(Child(inputBox.transform, "Keypad", Vector3.zero).transform, 64, -56, 16, "1 2 3", "4 5 6", "7 8 9", "< 0 =");
		var resultPanel = Child(inputBox.transform, "ResultPanel", new Vector3(0, -24));
		resultPanel.AddComponent<SpriteRenderer>().size = new Vector2(16, 16);
		for (int i = 0; i < 8; i++)
			Child(resultPanel.transform, "Digit", new Vector3(8 + i * 8, -4)).AddComponent<SpriteRenderer>();
		return rig;
	}

	/// <summary>
	/// The player: its position is the top left corner of its 16x16 sprite, and its hit region is
	/// its feet.
	/// </summary>
	public static GameObject CreatePlayer()
	{
		var player = new GameObject("Player");
		player.AddComponent<HitRegion>().dimensions = new Rect(4, 12, 8, 4);
		player.AddComponent<Player>();
		player.AddComponent<PixelSnapper>();
		Child(player.transform, "Graphics", Vector3.zero).AddComponent<SpriteRenderer>();
		Child(player.transform, "Shadow", Vector3.zero).AddComponent<SpriteRenderer>();
		var icon = Child(player.transform, "InteractionIcon", new Vector3(0, 16));
		icon.AddComponent<SpriteRenderer>();
		icon.AddComponent<InteractionIcon>();
		return player;
	}

	private static GameObject Child(Transform parent, string name, Vector3 localPosition)
	{
		var child = new GameObject(name);
		child.transform.parent = parent;
		child.transform.localPosition = localPosition;
		return child;
	}

	private static void Labels(Transform parent, float x, float y, float spacing, params string[] texts)
	{
		for (int i = 0; i < texts.Length; i++)
			Label(parent, texts[i], new Vector3(x, y - i * spacing), texts[i]);
	}

	private static UILabel Label(Transform parent, string name, Vector3 localPosition, string text, TextAlignment alignment = TextAlignment.Left)
	{
		var label = Child(parent, name, localPosition).AddComponent<UILabel>();
		label.alignment = alignment;
		// Awake waits while a template is built, so the label is set up here.
		label.Init();
		label.SetText(text);
		return label;
	}
}
