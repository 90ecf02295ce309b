/*
 * Checks sprite animations by stepping the host and reading which sprite a SpriteRenderer shows;
 * sprite names are the sheet name plus the cell index, so "Player_27" is cell 27 of the Player
 * sheet. The first test builds a clip collection by hand, and the other two go through the player,
 * its interaction icon and a Key component.
 */
using UnityEngine;
using Xunit;

public class AnimationTests : GameTest
{
	private static string Shown(GameObject o)
	{
		return o.GetComponent<SpriteRenderer>().sprite.name;
	}

	[Fact]
	public void SpriteAnimationOffsetsRowsEndsOneShotClipsAndCarriesOnWhenReplayed()
	{
		var o = new GameObject("Animated");
		o.AddComponent<SpriteRenderer>();
		var animation = o.AddComponent<SpriteAnimation>();
		// Rows are 12 cells wide: Play("Once", 2) starts at 2 × 12 + 3 = 27, the row offset plus
		// the clip's first cell 3.
		animation.collection = new SpriteAnimationCollection(new SpriteSheet("Graphics/Player"), 12);
		// At 20 fps each frame shows for 3 frames of the host.
		animation.collection.AddClip(new SpriteAnimationClip("Once", 3, new SpriteAnimationSequence(new[] { 0, 1, 2 }), 20, false));
		animation.collection.AddClip(new SpriteAnimationClip("Loop", 0, SpriteAnimationSequence.forward2, 20, true));
		animation.Play("Once", 2);
		Assert.Equal("Player_27", Shown(o));
		Host.Step(4);
		Assert.Equal("Player_28", Shown(o));
		Host.Step(3);
		Assert.Equal("Player_29", Shown(o));
		Assert.True(animation.isPlaying);
		// Six more steps go past the one-shot clip's end, so it holds its last cell, 29, and stops
		// playing.
		Host.Step(6);
		Assert.Equal("Player_29", Shown(o));
		Assert.False(animation.isPlaying);
		animation.Play("Loop");
		Host.Step(4);
		// Playing the clip that is already running keeps its frame, so four steps in it still
		// shows cell 1 instead of going back to 0.
		animation.Play("Loop");
		Assert.Equal("Player_1", Shown(o));
		Host.Step(3);
		Assert.Equal("Player_0", Shown(o));
		// Row 1 of the looping clip at cell 0 gives 1 × 12 + 0 = 12.
		animation.Play("Loop", 1);
		Assert.Equal("Player_12", Shown(o));
	}

	[Fact]
	public void PlayerPlaysItsShapesRowsAndIconsShowTheirType()
	{
		GameManager.General.CreatePlayer(Vector3.zero);
		var player = GameManager.General.player;
		var graphics = player.transform.Find("Graphics").gameObject;
		player.Transform(PlayerShape.Cat);
		Assert.Equal("Player_15", Shown(graphics));
		player.SetAnimation("Moving_Left");
		Assert.Equal("Player_19", Shown(graphics));
		player.Transform(PlayerShape.Mouse);
		player.SetDirection(Direction.Up);
		Assert.Equal("Player_24", Shown(graphics));
		player.Transform(PlayerShape.Pizza);
		Assert.Equal("Player_40", Shown(graphics));
		player.interactionIcon.Show(InteractionType.Door);
		Assert.Equal("InteractionIcons_4", Shown(player.interactionIcon.gameObject));
		player.interactionIcon.Show(InteractionType.Talk);
		Assert.Equal("InteractionIcons_8", Shown(player.interactionIcon.gameObject));
	}

	[Fact]
	public void KeyBlinksForTwoOfItsFramesDurations()
	{
		var part = new GameObject("Part");
		part.SetActive(false);
		GameManager.Scene.currentPart = part.AddComponent<Part>();
		GameManager.General.CreatePlayer(Vector3.zero);
		var key = new GameObject("Key");
		var eye = new GameObject("KeyEye1");
		eye.transform.parent = key.transform;
		new GameObject("Graphics").transform.parent = eye.transform;
		key.AddComponent<SpriteRenderer>();
		key.AddComponent<Key>();
		// Frames 0, 2, 0, 2 end at 200, 208, 308 and 316; each check is one frame either side.
		int[] steps = { 199, 2, 6, 2, 98, 2, 6, 2 };
		string[] shown = { "Key_0", "Key_2", "Key_2", "Key_0", "Key_0", "Key_2", "Key_2", "Key_0" };
		// The steps add up to 199, 201, 207, 209, 307, 309, 315 and 317, one frame on each side of
		// every change.
		for (int i = 0; i < steps.Length; i++)
		{
			Host.Step(steps[i]);
			Assert.Equal(shown[i], Shown(key));
		}
	}
}
