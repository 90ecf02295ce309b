using UnityEngine;

/// <summary>
/// The Level scene, as Unity would load it from the scene file: Room1, the bedroom where the new player
/// wakes up in bed, and Room6, Guy's room, joined by a pair of doors. Places are given as HitRegion
/// dimensions read them, x to the right and y down from the level's top left corner, so an object at
/// (x, y) stands at (x, -y).
/// </summary>
public static class Level
{
	// Cells of the Graphics/Level sheet.
	private const int Floor = 0, Wall = 1, BedTop = 2, BedBottom = 3, Nightstand = 4, Bookshelf = 5, DoorOpen = 6, Calendar = 7;
	private const int Window = 8, RainDrops = 9, Safe = 10, Table = 11, Phone = 12, PhoneBook = 13, Mirror = 14, Lamp = 15;
	private const int Glow = 16, KeyEye = 17, Ball = 18, Letter = 19, GuyLeft = 20, GuyCenter = 21, GuyRight = 22, Wardrobe = 23;
	private const int StarsSky = 24, Heads = 25, CandleMasks = 29, Glitches = 33, Fall = 35;

	private static Sprite[] sprites;

	public static void Build()
	{
		sprites = Resources.LoadAll<Sprite>("Graphics/Level");

		// Room1, the bedroom: 240x176 from (160, 0); the floor is (176, 32) to (384, 160).
		Transform room1 = CreatePart("Room1", 160, 0, 240, 176, "Room1");
		Tiles(room1, Wall, 0, 0, 16, 0, 208, 0, 224, 0);
		Tiles(room1, Floor, 16, 32, 32, 32, 16, 144, 208, 144);
		Tiles(room1, Bookshelf, 32, 16, 48, 16);
		Tiles(room1, Window, 144, 16);
		Tiles(room1, Calendar, 176, 16);
		Tiles(room1, Mirror, 0, 48);
		Tiles(room1, PhoneBook, 0, 96);
		Tiles(room1, BedTop, 112, 56);
		Tiles(room1, BedBottom, 112, 72);
		Tiles(room1, Nightstand, 80, 64);
		Tiles(room1, Table, 64, 112, 80, 112, 112, 112);
		Tiles(room1, Phone, 96, 112);
		Tiles(room1, Safe, 208, 80);

		Collision(room1, 160, 0, 240, 32);
		Collision(room1, 160, 160, 240, 16);
		Collision(room1, 160, 32, 16, 128);
		Collision(room1, 384, 32, 16, 128);
		// The bed, the nightstand by it, the table to slide along and the safe against the right wall.
		Collision(room1, 272, 64, 16, 24);
		Collision(room1, 240, 64, 16, 16);
		Collision(room1, 224, 112, 64, 16);
		Collision(room1, 368, 80, 16, 16);

		// The new player lies in bed at (272, 64) with its feet on this region, so the opening event
		// starts as soon as the Level is in game.
		Interaction bedStart = CreateInteraction("BedStart", room1, 276, 76, 8, 4, State("Opening", InteractionType.Activate));
		bedStart.manner = InteractionManner.NoInteraction;
		CreateInteraction("Magickey", room1, 240, 64, 16, 16, State("Magickey", InteractionType.Talk));
		// On the top wall, used facing up; on the side walls, used facing the wall.
		CreateInteraction("Bookshelf", room1, 192, 16, 32, 16, State("Bookshelf", InteractionType.Examine), State("BookshelfOngoing", InteractionType.Examine)).angles = Angles(false, true, false, false);
		CreateInteraction("Window", room1, 304, 16, 16, 16, State("Window", InteractionType.Examine)).angles = Angles(false, true, false, false);
		CreateInteraction("Calendar", room1, 336, 16, 16, 16, State("Calendar", InteractionType.Examine)).angles = Angles(false, true, false, false);
		CreateInteraction("Mirror", room1, 160, 48, 16, 16, State("Mirror1", InteractionType.Examine), State("Mirror2", InteractionType.Examine), State("Mirror3", InteractionType.Examine), State("Mirror4", InteractionType.Examine), State("Mirror5", InteractionType.Examine)).angles = Angles(false, false, false, true);
		Interaction phoneBook = CreateInteraction("PhoneBook", room1, 160, 96, 16, 16, State("PhoneBook", InteractionType.Take));
		phoneBook.angles = Angles(false, false, false, true);
		phoneBook.DisableOnStart = true;
		CreateInteraction("Safe", room1, 368, 80, 16, 16, State("Safe", InteractionType.Activate), State("SafeLetter", InteractionType.Take), State("SafeOpen", InteractionType.Activate)).angles = Angles(false, false, true, false);
		CreateInteraction("Phone", room1, 256, 112, 16, 16, State("Phone", InteractionType.Activate), State("PhoneDone", InteractionType.Activate));

		// Magickey floats over the nightstand; Key needs its eye at "KeyEye1/Graphics".
		GameObject keyHolder = Create("KeyHolder", room1, 240, 48);
		DynamicObject key = CreateDynamicObject("Key", keyHolder.transform, 240, 48, false);
		GameObject keyGraphics = Create("Graphics", key.transform, 240, 48);
		keyGraphics.AddComponent<SpriteRenderer>();
		keyGraphics.AddComponent<Key>();
		AddSprite(Create("Graphics", Create("KeyEye1", keyGraphics.transform, 240, 48).transform, 244, 51), KeyEye);
		DynamicObject letter = CreateDynamicObject("Letter", room1, 368, 80, true);
		AddSprite(Create("Graphics", letter.transform, 368, 80), Letter);
		letter.gameObject.AddComponent<FadeOnAppearance>();

		Hover hover = Create("Lamp", room1, 352, 120).AddComponent<Hover>();
		hover.intensity = 2;
		hover.speed = 3;
		AddSprite(hover.gameObject, Lamp);
		GameObject glow = Create("Glow", hover.transform, 352, 120);
		AddSprite(glow, Glow);
		glow.AddComponent<Flicker>();
		Rain rain = Create("RainWindow", room1, 304, 16).AddComponent<Rain>();
		AddSprite(Create("Rain", rain.transform, 304, 16), RainDrops);

		// Room6, Guy's room: 160x144 from (600, 0); the floor is (616, 32) to (744, 128).
		Transform room6 = CreatePart("Room6", 600, 0, 160, 144, "Room6");
		Tiles(room6, Wall, 0, 0, 16, 0, 144, 0);
		Tiles(room6, Floor, 48, 64, 64, 64, 16, 112);
		Tiles(room6, Wardrobe, 104, 16);
		Tiles(room6, BedTop, 128, 48);
		Tiles(room6, BedBottom, 128, 64);

		Collision(room6, 600, 0, 160, 32);
		Collision(room6, 600, 128, 160, 16);
		Collision(room6, 600, 32, 16, 96);
		Collision(room6, 744, 32, 16, 96);
		Collision(room6, 632, 104, 16, 16);

		CreateInteraction("Guy", room6, 632, 104, 16, 16, State("Guy", InteractionType.Talk), State("GuyAfterCall", InteractionType.Talk));
		CreateInteraction("Wardrobe", room6, 704, 16, 16, 16, State("WardrobeLocked", InteractionType.Door), State("WardrobeOpen", InteractionType.Door)).angles = Angles(false, true, false, false);

		Guy guy = Create("GuySprite", room6, 632, 104).AddComponent<Guy>();
		AddSprite(guy.gameObject, GuyCenter);
		guy.left = sprites[GuyLeft];
		guy.center = sprites[GuyCenter];
		guy.right = sprites[GuyRight];
		DynamicObject ball = CreateDynamicObject("Ball", room6, 712, 96, false);
		AddSprite(Create("Graphics", ball.transform, 712, 96), Ball);
		// The ending: once shown, End switches to the credits.
		CreateDynamicObject("End", room6, 680, 72, true).gameObject.AddComponent<End>();

		BedHead bedHead = Create("BedHead", room6, 728, 48).AddComponent<BedHead>();
		AddSprite(bedHead.gameObject, Heads);
		bedHead.heads = Cells(Heads, 4);
		Candle candle = Create("Candle", room6, 624, 40).AddComponent<Candle>();
		candle.gameObject.AddComponent<SpriteMask>().sprite = sprites[CandleMasks];
		candle.sprites = Cells(CandleMasks, 4);
		Stars stars = Create("StarsWindow", room6, 640, 16).AddComponent<Stars>();
		// Room6 is one screen, so the camera rests at (680, -72) and the stars sit at the window.
		stars.offset = new Vector2Int(-340, 36);
		AddSprite(Create("Stars", stars.transform, 640, 16), StarsSky);
		TileGlitcher glitcher = Create("Glitch", room6, 712, 112).AddComponent<TileGlitcher>();
		glitcher.appearRandomly = true;
		glitcher.sprites = Cells(Glitches, 2);
		AddSprite(Create("Tile", glitcher.transform, 712, 112), Glitches);
		AddSprite(Create("Tile", glitcher.transform, 728, 112), Glitches + 1);
		FallScroll fallScroll = Create("FallScroll", room6, 616, 0).AddComponent<FallScroll>();
		AddSprite(fallScroll.gameObject, Fall).size = new Vector2(16, 160);

		// The doors: Room1's in its top wall, Room6's in its bottom wall. The player comes out at the
		// destination's exitOffset, facing its exitDirection, away from the door.
		Door door1 = CreateDoor("DoorRoom1", room1, 256, 16, new Vector2(0, -8), Direction.Down);
		Door door6 = CreateDoor("DoorRoom6", room6, 672, 128, new Vector2(0, 24), Direction.Up);
		door1.destination = door6;
		door6.destination = door1;
	}

	private static GameObject Create(string name, Transform parent, float x, float y)
	{
		GameObject gameObject = new GameObject(name);
		gameObject.transform.parent = parent;
		gameObject.transform.position = new Vector3(x, -y);
		return gameObject;
	}

	private static SpriteRenderer AddSprite(GameObject gameObject, int cell)
	{
		SpriteRenderer spriteRenderer = gameObject.AddComponent<SpriteRenderer>();
		spriteRenderer.sprite = sprites[cell];
		return spriteRenderer;
	}

	private static Sprite[] Cells(int first, int count)
	{
		Sprite[] cells = new Sprite[count];
		for (int i = 0; i < count; i++)
			cells[i] = sprites[first + i];
		return cells;
	}

	/// <summary>
	/// A part with its bounds from its position and an empty "Tiles" child, which Part bakes its tiles into.
	/// </summary>
	private static Transform CreatePart(string name, float x, float y, float width, float height, string music)
	{
		GameObject gameObject = Create(name, null, x, y);
		gameObject.tag = "Part";
		Part part = gameObject.AddComponent<Part>();
		part.boundaries = new Rect(0, 0, width, height);
		part.music = music;
		Create("Tiles", gameObject.transform, x, y).AddComponent<SpriteRenderer>();
		return gameObject.transform;
	}

	/// <summary>
	/// 16 px tiles of one cell, at pairs of x and y from the part's top left corner.
	/// </summary>
	private static void Tiles(Transform part, int cell, params float[] places)
	{
		Transform tiles = part.Find("Tiles");
		for (int i = 0; i < places.Length; i += 2)
		{
			GameObject tile = new GameObject("Tile");
			tile.transform.parent = tiles;
			tile.transform.localPosition = new Vector3(places[i], -places[i + 1]);
			AddSprite(tile, cell);
		}
	}

	private static GameObject CreateRegion(string name, string tag, Transform parent, float x, float y, float width, float height)
	{
		GameObject gameObject = Create(name, parent, x, y);
		gameObject.tag = tag;
		gameObject.AddComponent<HitRegion>().dimensions = new Rect(0, 0, width, height);
		return gameObject;
	}

	private static void Collision(Transform parent, float x, float y, float width, float height)
	{
		CreateRegion("Collision", "Collision", parent, x, y, width, height);
	}

	private static Interaction CreateInteraction(string name, Transform parent, float x, float y, float width, float height, params InteractionState[] states)
	{
		Interaction interaction = CreateRegion(name, "Interaction", parent, x, y, width, height).AddComponent<Interaction>();
		interaction.states = states;
		return interaction;
	}

	private static InteractionState State(string id, InteractionType type)
	{
		InteractionState state = new InteractionState();
		state.id = id;
		state.type = type;
		return state;
	}

	/// <summary>
	/// The sides of an interaction that the player can use it from.
	/// </summary>
	private static InteractionAngles Angles(bool top, bool bottom, bool left, bool right)
	{
		InteractionAngles angles = new InteractionAngles();
		angles.top = top;
		angles.bottom = bottom;
		angles.left = left;
		angles.right = right;
		return angles;
	}

	private static DynamicObject CreateDynamicObject(string name, Transform parent, float x, float y, bool hideOnStart)
	{
		GameObject gameObject = Create(name, parent, x, y);
		gameObject.tag = "DynamicObject";
		DynamicObject dynamicObject = gameObject.AddComponent<DynamicObject>();
		dynamicObject.hideOnStart = hideOnStart;
		return dynamicObject;
	}

	/// <summary>
	/// A 16x16 door with its open-door sprite in a "Graphics" child, hidden until the door is used.
	/// </summary>
	private static Door CreateDoor(string name, Transform parent, float x, float y, Vector2 exitOffset, Direction exitDirection)
	{
		GameObject gameObject = CreateRegion(name, "Door", parent, x, y, 16, 16);
		Door door = gameObject.AddComponent<Door>();
		door.exitOffset = exitOffset;
		door.exitDirection = exitDirection;
		door.showOpenDoor = true;
		door.sound1 = "DoorOpen";
		door.sound2 = "DoorClose";
		AddSprite(Create("Graphics", gameObject.transform, x, y), DoorOpen).enabled = false;
		return door;
	}
}
