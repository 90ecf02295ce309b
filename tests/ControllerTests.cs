/*
 * Checks the audio, pixel renderer, palette, frame rate and input controllers through host frame
 * steps, simulated keys and the log lines that the stubs write. Restart rebuilds the whole game,
 * so a test can change host settings such as joystick names before the title screen loads.
 */
using System;
using UnityEngine;
using Xunit;

public class ControllerTests : GameTest
{
	/// <summary>
	/// setUp runs after Host.Reset and before the scenes are registered and loaded, so whatever it
	/// sets is already in place when the game starts.
	/// </summary>
	private void Restart(Action setUp)
	{
		Host.Reset();
		Host.Output = log.Add;
		setUp();
		Program.RegisterScenes();
		Host.Load("TitleScreen");
		Host.Step();
	}

	[Fact]
	public void MusicStartsAfterItsDelayFadesToPauseResumesAndStops()
	{
		var audio = GameManager.Audio;
		var music = audio.GetComponentsInChildren<AudioSource>()[2];
		audio.PlayMusic(1, "Menu", 0.5f);
		// Half a second at 60 frames a second is 30 frames, so after 29 steps nothing plays and
		// after 31 the music does.
		Host.Step(29);
		Assert.Equal("", audio.GetMusicName(1));
		Host.Step(2);
		Assert.Equal("Menu", audio.GetMusicName(1));
		audio.SetMusicVolume(0.5f);
		audio.PauseMusic(1, true);
		Host.Step();
		// After one frame of the fade, the volume is 0.5 × (1 − 0.03) × 0.8 = 0.388.
		Assert.Equal(0.5f * 0.97f * 0.8f, music.volume, 4);
		// The fade takes 34 frames of 0.03, the pause comes one frame later.
		Host.Step(32);
		Assert.Equal("Menu", audio.GetMusicName(1));
		Host.Step(2);
		Assert.Equal("", audio.GetMusicName(1));
		audio.ResumeMusic(1);
		Host.Step();
		// Resuming without a fade goes straight back to 0.5 × 0.8 = 0.4.
		Assert.Equal(0.4f, music.volume, 4);
		audio.StopMusic(1);
		audio.PlaySound("Menu2");
		audio.PlaySound("Nothing");
		// The unknown sound "Nothing" writes no audio line, and the pause, resume and stop each
		// log once.
		Assert.Equal(new[] { "[audio] play Menu (loop)", "[audio] pause Menu", "[audio] resume Menu", "[audio] stop Menu", "[audio] play Menu2" }, log.FindAll(l => l.StartsWith("[audio]")));
	}

	[Fact]
	public void PixelRendererClampsTheScaleSizesTheWindowAndGoesFullScreen()
	{
		var renderer = GameManager.Rendering.pixelRenderer;
		renderer.UpscaleFactor = 9;
		Host.Step();
		// 1080 / 144 gives at most 7; the window is asked 2 pixels larger, then exact.
		Assert.Equal(7, renderer.UpscaleFactor);
		Assert.Equal(new[] { "[screen] 1122x1010 window", "[screen] 1120x1008 window" }, log.FindAll(l => l.StartsWith("[screen]"))[^2..]);
		renderer.FullScreen = true;
		Assert.Equal("[screen] 1920x1080 full screen", log[^1]);
		Assert.Equal(1, PlayerPrefs.GetInt("FullScreen", 0));
	}

	[Fact]
	public void PalettesSetThePostEffectColoursAndWrap()
	{
		var rendering = GameManager.Rendering;
		var postEffect = rendering.pixelRenderer.postEffect;
		rendering.CurrentColorPalette = 2;
		Assert.Equal(0x88 / 255f, postEffect.GetColor("_Color1").r, 4);
		rendering.CurrentColorPalette = 3;
		// There are three palettes, so 3 wraps to 0 and −1 wraps to 2.
		Assert.Equal(0, rendering.CurrentColorPalette);
		Assert.Equal(0x1e / 255f, postEffect.GetColor("_Color3").r, 4);
		rendering.CurrentColorPalette = -1;
		Assert.Equal(2, rendering.CurrentColorPalette);
	}

	[Fact]
	public void F1TogglesTheFrameRate()
	{
		Run("F1", "wait 1");
		// After a second, the label shows the frame rate, 60, and a second F1 removes it.
		Assert.Equal(new[] { "60" }, Host.GuiLabels);
		Run("F1");
		Assert.Empty(Host.GuiLabels);
	}

	[Fact]
	public void ArrowWasdAndZqsdKeysAndTheSticksGiveTheSameButtons()
	{
		var input = GameManager.Input;
		var keys = new[] { (Button.Up, KeyCode.UpArrow), (Button.Up, KeyCode.W), (Button.Up, KeyCode.Z), (Button.Down, KeyCode.S), (Button.Left, KeyCode.A), (Button.Left, KeyCode.Q), (Button.Right, KeyCode.D), (Button.A, KeyCode.JoystickButton0) };
		foreach (var (button, key) in keys)
		{
			// Holding a key for one frame gives a press and a hold, and releasing every key gives
			// a release on the next frame.
			Host.Hold(key);
			Host.Step();
			Assert.True(input.GetButtonDown(button) && input.GetButton(button), key.ToString());
			Host.Hold();
			Host.Step();
			Assert.True(input.GetButtonUp(button) && !input.GetButton(button), key.ToString());
		}
		// A stick at full left acts like a held Left key: a press on the first frame, then a hold
		// without a press.
		Run("axis Horizontal -1");
		Host.Step();
		Assert.True(input.GetButtonDown(Button.Left) && input.GetButton(Button.Left));
		Host.Step();
		Assert.True(!input.GetButtonDown(Button.Left) && input.GetButton(Button.Left));
		Run("axis Horizontal 0");
		Host.Step();
		Assert.True(input.GetButtonUp(Button.Left) && !input.GetButton(Button.Left));
	}

	[Fact]
	public void UsbGamepadSwapsTheAAndBButtons()
	{
		// This pad name swaps buttons 0 and 1, and holding button 0 alone releases button 1, so A
		// is no longer held.
		Restart(() => Host.SetJoystickNames("USB Gamepad"));
		Host.Hold(KeyCode.JoystickButton1);
		Host.Step();
		Assert.True(GameManager.Input.GetButtonDown(Button.A));
		Host.Hold(KeyCode.JoystickButton0);
		Host.Step();
		Assert.True(GameManager.Input.GetButtonDown(Button.B));
		Assert.False(GameManager.Input.GetButton(Button.A));
	}
}
