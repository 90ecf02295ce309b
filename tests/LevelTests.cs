/*
 * These tests play the Level from a new game, or set up players, parts, doors and regions
 * directly, and check positions, states, icons and log lines. Wake and Read get past the opening
 * dialog into free play. Most cases give numbers that can be traced by hand. The camera asserts
 * fit a rule where the camera sits 8 right of and 8 below the player, clamped to the part's
 * bounds. The walking asserts fit a speed of one unit per frame.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	private static Player Player { get { return GameManager.General.player; } }

	/// <summary>
	/// After the new game has started, this reads through the opening dialog until the player is in
	/// game.
	/// </summary>
	private static void Wake()
	{
		StartNewGame();
		Read();
	}

	/// <summary>
	/// C is pressed only while the state isn't Ingame, so no extra press reaches an interaction
	/// once play resumes. The long 30 second limit covers the whole opening.
	/// </summary>
	private static void Read()
	{
		WaitFor(() =>
		{
			if (GameManager.General.state != GameState.Ingame)
				Run("C");
			return GameManager.General.state == GameState.Ingame;
		}, 30);
	}

	/// <summary>
	/// This builds a bare HitRegion at a position so that overlap can be checked without a scene.
	/// </summary>
	private static HitRegion Region(float x, float y, Rect dimensions)
	{
		var region = new GameObject("Region").AddComponent<HitRegion>();
		region.transform.position = new Vector3(x, y);
		region.dimensions = dimensions;
		return region;
	}

	[Fact]
	public void StartPausesAndThePauseMenuResumesOpensOptionsAndQuitsAfterConfirming()
	{
		Wake();
		Run("Return");
		Assert.Equal(GameState.IngameMenu, GameManager.General.state);
		Assert.Contains(">Resume", Program.Describe());
		Run("C", "wait 1");
		Assert.Equal(GameState.Ingame, GameManager.General.state);
		Assert.DoesNotContain("Resume", Program.Describe());
		Assert.Equal(2, log.Count(l => l == "[audio] play Room1 (loop)"));
		Run("Return", "DownArrow", "C");
		Assert.Contains(">Full screen", Program.Describe());
		Run("X");
		Assert.Contains(">Options", Program.Describe());
		Run("DownArrow", "C");
		Assert.Contains("Really quit?", Program.Describe());
		Assert.Contains(">No", Program.Describe());
		Run("C");
		Assert.Contains(">Quit", Program.Describe());
		// UpArrow moves the selection off No before confirming, which ends the game back at the
		// title.
		Run("C", "UpArrow", "C");
		WaitFor(() => Scene == "TitleScreen");
	}

	[Fact]
	public void PlayerGetsOutOfBedWalksIntoWallsSlidesWithTheCameraInBoundsAndPlayTimeCountsInGame()
	{
		// Play time stays at zero on the title screen, before any game has begun.
		Run("wait 1");
		Assert.Equal(0f, GameManager.General.playTime);
		Wake();
		var cam = GameManager.General.camera.transform;
		Assert.Equal((new Vector3(272, -64), PlayerState.InBed), (Player.transform.position, Player.state));
		// The first LeftArrow gets the player out of bed, 16 units left, from 272 to 256. The
		// camera at (264,-72) is the player's position plus (8,-8).
		Run("LeftArrow", "wait 0.5");
		Assert.Equal((new Vector3(256, -64), PlayerState.Idling, Direction.Left), (Player.transform.position, Player.state, Player.direction));
		Assert.Equal(new Vector3(264, -72), cam.position);
		// Eight frames could take the player to 248, but the wall stops it flush at 252.
		Run("LeftArrow 8");
		Assert.Equal(new Vector3(252, -64), Player.transform.position);
		// Of 40 frames down, the player covers only 32 units before stopping at -96.
		Run("DownArrow 40");
		Assert.Equal(new Vector3(252, -96), Player.transform.position);
		Assert.Equal(new Vector3(260, -104), cam.position);
		// The first frame only turns the player, so 39 steps left.
		Run("DownArrow+LeftArrow 40");
		Assert.Equal(new Vector3(213, -96), Player.transform.position);
		// The camera would be at 221, but the room's left bound holds it at 240.
		Assert.Equal(new Vector3(240, -104), cam.position);
		// While the pause menu is open, play time is frozen. After C resumes, one second adds 1,
		// checked to three decimals.
		Run("Return");
		float time = GameManager.General.playTime;
		Run("wait 1");
		Assert.Equal(time, GameManager.General.playTime);
		Run("C");
		time = GameManager.General.playTime;
		Run("wait 1");
		Assert.Equal(time + 1, GameManager.General.playTime, 3);
	}

	[Fact]
	public void TouchStartsTheOpeningAndTheIconShowsWhatIsInFrontForAToStart()
	{
		StartNewGame();
		Assert.True(GameManager.Event.progress);
		WaitFor(() => Program.Describe().Contains("Hey! Wake up!"));
		Assert.False(GameManager.Scene.GetInteraction("BedStart").gameObject.activeSelf);
		Read();
		// Standing at 252 facing left puts the talking character in front, so the icon shows Talk.
		Run("LeftArrow", "wait 0.5", "LeftArrow 8");
		Assert.EndsWith("icon Talk", Program.Describe());
		Run("C");
		Assert.Equal(GameState.Event, GameManager.General.state);
		WaitFor(() => Program.Describe().Contains("Magickey\n"));
		Read();
		Run("DownArrow 40");
		Assert.EndsWith("icon Activate", Program.Describe());
	}

	[Fact]
	public void DoorFadesMovesThePlayerToRoom6WithItsMusicShowsTheOpenDoorAndShakesTheCamera()
	{
		Wake();
		// Walking up for 50 frames reaches the Room1 door, and the icon changes to Door.
		Run("LeftArrow", "wait 0.5", "UpArrow 50");
		Assert.EndsWith("icon Door", Program.Describe());
		var open = GameManager.Scene.doors.First(d => d.name == "DoorRoom1").GetComponentInChildren<SpriteRenderer>();
		Run("C");
		Assert.True(open.enabled);
		Assert.Contains("[audio] play DoorOpen", log);
		WaitFor(() => Program.Describe().Contains("fade black 1.00"));
		WaitFor(() => GameManager.General.state == GameState.Ingame);
		Assert.Equal((new Vector3(672, -104), Direction.Up, "Room6"), (Player.transform.position, Player.direction, GameManager.Scene.currentPart.name));
		Assert.Contains("[audio] play Room6 (loop)", log);
		WaitFor(() => !open.enabled);
		Assert.Contains("[audio] play DoorClose", log);
		var camera = GameManager.General.camera.transform.Find("Camera");
		float x = camera.localPosition.x;
		Host.Step();
		// The shake moves the inner Camera by one unit to either side, flipping sign each frame.
		Assert.Equal((1f, -x), (Mathf.Abs(x), camera.localPosition.x));
	}

	[Fact]
	public void HitRegionsTouchingAtEdgesDoNotOverlapWithOffsetsAndYCountingDown()
	{
		// Region a spans x 0 to 16. With b at 16.9 the two only meet when a is offset one unit
		// right, so edges that touch count as apart.
		var a = Region(0, 0, new Rect(0, 0, 16, 16));
		var b = Region(16.9f, 0, new Rect(0, 0, 16, 16));
		Assert.False(a.Overlaps(b));
		Assert.True(a.Overlaps(b, new Vector2(1, 0)));
		// With y counting down, b sits just below a. Offsetting a down by one makes them meet, and
		// offsetting it up does not. Moving b's rectangle by -1 in y also makes them overlap.
		b.transform.position = new Vector3(0, -15.5f);
		Assert.False(a.Overlaps(b));
		Assert.True(a.Overlaps(b, new Vector2(0, -1)));
		Assert.False(a.Overlaps(b, new Vector2(0, 1)));
		b.dimensions = new Rect(0, -1, 16, 16);
		Assert.True(a.Overlaps(b));
	}

	[Fact]
	public void MovingIntoAWallStopsFlushAndADiagonalMoveKeepsTheFreeAxis()
	{
		StartNewGame();
		// Move is private, so it is called through reflection with a single Vector3 step.
		var move = typeof(Player).GetMethod("Move", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Vector3) }, null);
		// From a start 3 units above the table, or 2 right of the left wall, each move is 5.
		var cases = new[] { (240, -93, 0, -5, 240, -96), (240, -96, 0, -5, 240, -96), (240, -96, 0, 5, 240, -91), (240, -93, -5, -5, 235, -96), (174, -60, -5, -5, 172, -65) };
		foreach (var (x, y, dx, dy, ex, ey) in cases)
		{
			Player.transform.position = new Vector3(x, y);
			move.Invoke(Player, new object[] { new Vector3(dx, dy) });
			Assert.Equal(new Vector3(ex, ey), Player.transform.position);
		}
	}

	[Fact]
	public void InteractionsWorkOnlyFromTheSideThePlayerFaces()
	{
		GameManager.General.CreatePlayer(Vector3.zero);
		var interaction = new GameObject("Interaction").AddComponent<Interaction>();
		Direction[] facing = { Direction.Up, Direction.Down, Direction.Left, Direction.Right };
		for (int f = 0; f < 4; f++)
		{
			for (int s = 0; s < 4; s++)
			{
				// Each pass opens one side only. An interaction open at the bottom accepts only a
				// player facing Up, so s must equal f.
				interaction.angles = new InteractionAngles { bottom = s == 0, top = s == 1, right = s == 2, left = s == 3 };
				Player.direction = facing[f];
				Assert.Equal(f == s, interaction.CanInteract());
			}
		}
	}

	[Fact]
	public void TouchInteractionFiresWithoutAWhileAButtonOneInFrontWaits()
	{
		Wake();
		// The character in front waits for the A button, so the event hasn't begun after standing
		// there.
		Run("LeftArrow", "wait 0.5", "LeftArrow 8", "wait 0.5");
		Assert.EndsWith("icon Talk", Program.Describe());
		Assert.False(GameManager.Event.progress);
		var bed = GameManager.Scene.GetInteraction("BedStart").gameObject;
		// The bed's touch interaction is moved under the player and turned on. Within two frames
		// it begins the event and deactivates itself.
		bed.transform.position = new Vector3(256, -76);
		bed.SetActive(true);
		Host.Step(2);
		Assert.True(GameManager.Event.progress);
		Assert.False(bed.activeSelf);
	}

	[Fact]
	public void SwitchPartPicksThePartWhoseBoundariesHoldTheDestinationDoor()
	{
		Wake();
		var o = new GameObject("Room9");
		o.SetActive(false);
		o.transform.position = new Vector3(1000, -200);
		var part = o.AddComponent<Part>();
		// With y counting down, the part's bounds cover x 1000 to 1100 and y -200 to -300, which
		// holds the door at (1050,-250). The part must be appended to parts for SwitchPart to find
		// it.
		part.boundaries = new Rect(0, 0, 100, 100);
		part.music = "Room1";
		GameManager.Scene.parts = GameManager.Scene.parts.Append(part).ToArray();
		var door = new GameObject("Door").AddComponent<Door>();
		door.transform.position = new Vector3(1050, -250);
		door.exitOffset = new Vector2(0, -8);
		door.exitDirection = Direction.Right;
		GameManager.Scene.SwitchPart(door);
		WaitFor(() => GameManager.General.state == GameState.Ingame);
		Assert.Same(part, GameManager.Scene.currentPart);
		// The player lands at the door plus exitOffset, (1050,-258), facing exitDirection.
		Assert.Equal((new Vector3(1050, -258), Direction.Right), (Player.transform.position, Player.direction));
	}

	[Fact]
	public void CameraCentresOnThePlayerKeepingTheViewInsideThePartsBounds()
	{
		GameManager.General.CreatePlayer(Vector3.zero);
		var o = new GameObject("Part");
		o.SetActive(false);
		o.transform.position = new Vector3(1000, -200);
		GameManager.Scene.currentPart = o.AddComponent<Part>();
		GameManager.Scene.currentPart.boundaries = new Rect(10, 20, 200, 160);
		// The bounds allow camera x from 1090 to 1130 and y from -292 to -308, a view 160 wide and
		// 144 tall. Player (1100,-290) gives (1108,-298), inside these limits. The far points
		// clamp to the corners.
		var cases = new[] { (0, 0, 1090, -292), (5000, -5000, 1130, -308), (1100, -290, 1108, -298) };
		foreach (var (x, y, cx, cy) in cases)
		{
			Player.transform.position = new Vector3(x, y);
			GameManager.General.camera.CenterToPlayer();
			Assert.Equal(new Vector3(cx, cy), GameManager.General.camera.transform.position);
		}
	}
}
