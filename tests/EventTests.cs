/*
 * Checks each kind of event action by building events from strings, running them and sampling the
 * game each time WaitFor checks. Add parses each string into an action type name and an optional
 * argument, Begin stores the actions as event "Test" and starts it, and Finish records a probe's
 * value until the event stops. Ready starts a new game and presses C until the bed interaction is
 * gone and no event runs, then presses Left, so every test starts from the same place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EventTests : GameTest
{
	private static void Add(string id, params string[] actions)
	{
		var e = new MyEvent();
		foreach (string action in actions)
		{
			// The string is split at the first space only, so arguments keep their commas and
			// spaces, and Enum.Parse throws on an unknown type name.
			string[] a = action.Split(' ', 2);
			e.actions.Add(new MyEventAction(Enum.Parse<MyEventActionType>(a[0]), a.Length > 1 ? a[1] : ""));
		}
		GameManager.General.events[id] = e;
	}

	private static void Begin(params string[] actions)
	{
		Add("Test", actions);
		GameManager.Event.Begin("Test");
	}

	private static List<T> Finish<T>(Func<T> probe)
	{
		var trace = new List<T>();
		WaitFor(() =>
		{
			trace.Add(probe());
			// The probe runs before the end check, so the last sample is taken on the frame the
			// event stops.
			return !GameManager.Event.progress;
		});
		return trace;
	}

	private static Player Ready()
	{
		StartNewGame();
		WaitFor(() =>
		{
			Run("C");
			return !GameManager.Scene.GetInteraction("BedStart").gameObject.activeSelf && !GameManager.Event.progress;
		});
		// Half a second after Left, the player stands at (256, -64), the start the first test
		// checks.
		Run("LeftArrow", "wait 0.5");
		return GameManager.General.player;
	}

	[Fact]
	public void PlayerActionsMoveJumpTurnShakeAndChangeThePlayerEachInTurn()
	{
		var p = Ready();
		Assert.Equal(new Vector3(256, -64), p.transform.position);
		Begin("JumpPlayer Down", "MovePlayer Down, 16", "MovePlayer2 300, -90", "JumpPlayer2 320, -40", "SetPlayerDirection Up", "MovePlayer3 200, -40");
		Host.Step(10);
		Assert.Equal((PlayerState.Jumping, Direction.Down), (p.state, p.direction));
		// The jump down and the move down each go 16 units, from y -64 to -80 to -96, and the
		// moves with 2 and 3 go to the absolute points given.
		var stops = new[] { new Vector3(256, -80), new Vector3(256, -96), new Vector3(300, -90), new Vector3(320, -40), new Vector3(200, -40) };
		// Keeping only the samples that equal a stop, once each, checks that every stop is reached
		// and in order.
		Assert.Equal(stops, Finish(() => p.transform.position).Where(stops.Contains).Distinct());
		Assert.Equal(Direction.Up, p.direction);
		var graphics = p.transform.Find("Graphics");
		Begin("SetPlayerShape Cat", "SetPlayerAnimation Moving_Left", "ChangePlayer 4", "StartShakePlayer", "Delay 0.2", "StopShakePlayer", "ShakePlayer 0.2");
		Host.Step(3);
		Assert.Equal(PlayerShape.Cat, p.shape);
		Assert.Equal("Moving_Left", graphics.GetComponent<SpriteAnimation>().clip.name);
		Assert.Equal("PlayerExtras_4", graphics.GetComponent<SpriteRenderer>().sprite.name);
		var shake = Finish(() => (GameManager.Event.currentActionType, graphics.localPosition.x));
		Assert.Equal(Vector3.zero, graphics.localPosition);
		// The started shake moves the graphics while the delay runs, and one sample has them at x
		// 1.
		Assert.Contains((MyEventActionType.Delay, 1f), shake);
		// ShakePlayer 0.2 lasts 12 frames at 60 a second, so 11 or 12 samples show an offset.
		Assert.InRange(shake.Count(s => s.Item1 == MyEventActionType.ShakePlayer && s.Item2 != 0), 11, 12);
		// A Cat's jump leaves no fixed sprite behind, a move faces the way it travels, and Cheese
		// ends its move on its own idle sprite.
		var animation = graphics.GetComponent<SpriteAnimation>();
		Begin("ChangePlayer 0", "JumpPlayer2 200, -56", "MovePlayer Left, 16", "MovePlayer2 150, -50", "SetPlayerShape Cheese", "MovePlayer Right, 16");
		var moves = Finish(() => (p.state, animation.clip.name));
		Assert.Contains((PlayerState.Translating, "Moving_Left"), moves);
		Assert.Contains((PlayerState.Translating2, "Moving_Left"), moves);
		Host.Step(60);
		Assert.Equal("Player_36", graphics.GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void ObjectActionsShakeJumpMoveShowAndHideObjectsEachInTurn()
	{
		Ready();
		var key = GameManager.Scene.GetDynamicObject("Key").transform;
		var graphics = key.GetChild(0);
		Begin("StartShakeObject Key", "Delay 0.2", "StopShakeObject Key", "ShakeObject Key, 0.2", "JumpObject Key", "MoveObject Ball, Left, 16, 2", "HideObject Key", "ShowObject Letter", "ShowObject Nothing");
		var trace = Finish(() => (GameManager.Event.currentActionType, graphics.localPosition.x, key.localPosition.y));
		// The same x of 1 during the delay shows that the key's started shake is running.
		Assert.Contains((MyEventActionType.Delay, 1f, 0f), trace);
		Assert.InRange(trace.Count(t => t.Item1 == MyEventActionType.ShakeObject && t.Item2 != 0), 11, 12);
		// The key's hop peaks 10 units up.
		Assert.Equal(10, trace.Where(t => t.Item1 == MyEventActionType.JumpObject).Max(t => t.Item3));
		// 16 units at 2 a frame, with the key back in place after its hop.
		Assert.Equal(Enumerable.Repeat((MyEventActionType.MoveObject, 0f, 0f), 8), trace.Where(t => t.Item1 == MyEventActionType.MoveObject));
		Assert.Equal(new Vector3(696, -96), GameManager.Scene.GetDynamicObject("Ball").transform.position);
		Assert.False(key.gameObject.activeSelf);
		Assert.True(GameManager.Scene.GetDynamicObject("Letter").gameObject.activeSelf);
		// An unknown object only logs an error, and the event still runs to its end.
		Assert.Contains(log, l => l.StartsWith("Object Nothing doesn't exist"));
	}

	[Fact]
	public void CameraActionsMoveFadeWaveAndShakeTheView()
	{
		Ready();
		var cam = GameManager.General.camera;
		var view = cam.transform.Find("Camera");
		var fade = cam.transform.Find("Interface/Fade").GetComponent<SpriteRenderer>();
		Begin("MoveCamera Up, 1, 2", "Delay 0.1", "MoveCamera Down, 1, 2", "FadeOut 0.5, White", "WaveIncrease", "Delay 0.6", "FadeIn 0.25", "WaveDecrease", "StartShakeCam", "Delay 0.3", "StopShakeCam", "ShakeCam 0.2");
		var trace = Finish(() => (GameManager.Event.currentActionType, cam.transform.position.y, fade.color, cam.waveMaterial.GetFloat("_Width"), view.localPosition.x));
		// The camera rises to y -56 and is back at -72 by the last delay, 16 units apart.
		Assert.Equal(-56, trace.Max(t => t.Item2));
		Assert.Equal(-72, trace.Last(t => t.Item1 == MyEventActionType.Delay).Item2);
		// White is reached during the fade-out, and after the fade-in the overlay is fully clear.
		Assert.Contains(trace, t => t.Item3 == Color.white);
		Assert.Equal(0, fade.color.a);
		// The wave widens 9 a second through the 0.6 s delay, then narrows.
		Assert.InRange(trace.Max(t => t.Item4), 5.4f, 5.6f);
		// WaveDecrease narrows the wave below 1.5 by the end of the event.
		Assert.True(trace[^1].Item4 < 1.5f);
		Assert.Contains(trace, t => t.Item1 == MyEventActionType.Delay && t.Item5 != 0);
		Assert.InRange(trace.Count(t => t.Item1 == MyEventActionType.ShakeCam && t.Item5 != 0), 11, 12);
		// Stopping the shake puts the view back at (0, 0, -1).
		Assert.Equal(Vector3.back, view.localPosition);
		// Stopping the shake leaves the fade-in that is waiting to start.
		Begin("FadeOut 0.1, Black", "StartShakeCam", "Delay 0.2", "FadeIn 0.25", "StopShakeCam");
		Finish(() => 0);
		Host.Step(30);
		Assert.Equal(FadeState.IdlingIn, cam.fadeState);
	}

	[Fact]
	public void SoundAndMusicActionsPlayPauseAndFadeAndPartMusicIsLookedUpAfterTheDelay()
	{
		Ready();
		var music = GameManager.Audio.GetComponentsInChildren<AudioSource>()[1];
		int start = log.Count;
		// PlayMusic with "Part" looks up the part's music after its 0.2 s delay, by which time
		// ChangePartMusic has set Room1's music to Ending.
		Begin("PlaySound Wrong", "PlaySoundShot Magic", "StopSound", "PauseMusic 0, false", "ResumeMusic 0, true", "PlayMusic 0, Part, 0.2", "ChangePartMusic Room1, Ending", "Delay 0.3", "StopMusic 0, true");
		Host.Step(3);
		// The resume fades in 0.03 a frame from its own frame on, at 80% of the music volume.
		Assert.Equal(0.03f * 3 * 0.8f, music.volume, 4);
		Finish(() => 0);
		Host.Step(30);
		Assert.Equal("Ending", GameManager.Audio.GetMusicName(0));
		Host.Step(6);
		// Substring(8) drops the "[audio] " prefix; StopSound logs a stop only for Wrong, the
		// sound started by PlaySound.
		Assert.Equal(new[] { "play Wrong", "play Magic", "stop Wrong", "pause Room1", "resume Room1", "play Ending (loop)", "stop Ending" }, log.Skip(start).Select(l => l.Substring(8)));
	}

	[Fact]
	public void InteractionActionsSwitchInteractionsAndTheirStatesAndUseDoorWaitsForTheDoor()
	{
		var p = Ready();
		// Mirror is named twice in NextInteractionState, so it goes 2, 3, 4 and
		// PreviousInteractionState brings it back to 3, while Safe ends at 1.
		Begin("DisableInteraction Magickey, Window", "EnableInteraction PhoneBook", "SetInteractionState Mirror, 2", "NextInteractionState Mirror, Mirror, Safe", "PreviousInteractionState Mirror", "SetInteractionState Nothing, 1", "UseDoor DoorRoom1", "SetPlayerDirection Left");
		Finish(() => 0);
		Assert.False(GameManager.Scene.GetInteraction("Magickey").gameObject.activeSelf || GameManager.Scene.GetInteraction("Window").gameObject.activeSelf);
		Assert.True(GameManager.Scene.GetInteraction("PhoneBook").gameObject.activeSelf);
		Assert.Equal((3, 1), (GameManager.Scene.GetInteraction("Mirror").currentState, GameManager.Scene.GetInteraction("Safe").currentState));
		Assert.Contains(log, l => l.StartsWith("Interaction Nothing doesn't exist"));
		Assert.Equal("Room6", GameManager.Scene.currentPart.name);
		// SetPlayerDirection runs only after the door move ends, so Left holds in Room6 at the
		// arrival point.
		Assert.Equal((new Vector3(672, -104), Direction.Left), (p.transform.position, p.direction));
	}

	[Fact]
	public void SubEventsExpandNestedInPlace()
	{
		GameManager.General.InitData();
		Add("Inner", "PlaySound Menu2", "SubEvent Innermost");
		Add("Innermost", "PlaySound Menu3");
		Begin("PlaySound Menu1", "SubEvent Inner", "PlaySound Menu4");
		Finish(() => 0);
		// Substring(13) drops "[audio] play "; sub-events run in place, so the order is 1, 2, 3,
		// 4.
		Assert.Equal(new[] { "Menu1", "Menu2", "Menu3", "Menu4" }, log.Where(l => l.StartsWith("[audio] play Menu")).Select(l => l.Substring(13)));
	}

	[Fact]
	public void ReadDataKeepsTheFirstOfTwoTextsAndThrowsOnATwiceUsedEventIdOrAnUnknownType()
	{
		var general = GameManager.General;
		general.textsXML = new TextAsset("<texts><dialog-text id='BookshelfSpecial7' talker='You'><line>It reads: !</line></dialog-text><dialog-text id='BookshelfSpecialOngoing1' talker='You'><line>a</line><line>was .</line></dialog-text><dialog-text id='PhoneBook6' talker='Guy'><line>a</line><line>().</line></dialog-text><dialog-text id='PhoneBook6' talker='You'><line>b</line></dialog-text></texts>");
		general.eventsXML = new TextAsset("<events><event id='A'><action type='Delay'>1</action></event></events>");
		general.InitData();
		Assert.Contains("PhoneBook6 already exists!", log);
		// The second PhoneBook6 is dropped, and the first one's empty brackets get
		// general.inputNumbers[1].
		Assert.Equal(new[] { "a", "(" + general.inputNumbers[1] + ")." }, general.dialogTexts["PhoneBook6"].lines);
		Assert.Equal(MyEventActionType.Delay, general.events["A"].actions[0].type);
		// A repeated event id and an unknown action type each make InitData throw
		// ArgumentException, unlike a repeated text id, which is only logged.
		general.eventsXML = new TextAsset("<events><event id='A'/><event id='A'/></events>");
		Assert.Throws<ArgumentException>(general.InitData);
		general.eventsXML = new TextAsset("<events><event id='A'><action type='Fly'/></event></events>");
		Assert.Throws<ArgumentException>(general.InitData);
	}
}
