/*
 * These tests drive the pre-game menus with keys and check the scene, the state, the log and the
 * rows Program.Describe shows. The tests cover several things: how a new game is set up,
 * navigation and wrap-around, the option limits, and how the options persist. For persistence,
 * prefs are saved and the host is reset.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	private static Vector3 Arrow { get { return GameManager.Interface.menu.transform.Find("Arrow").localPosition; } }

	private static void Press(string key, int times)
	{
		// This presses one key the given number of times, each held for a frame.
		Run(Enumerable.Repeat(key, times).ToArray());
	}

	[Fact]
	public void NewGameGoesThroughTheIntroIntoTheLevelWithFreshData()
	{
		// No dialog data exists until a new game is chosen.
		Assert.Null(GameManager.General.dialogTexts);
		Run("Return", "C");
		WaitFor(() => GameManager.General.dialogTexts != null);
		Assert.Equal("IntroScreen", Scene);
		// The new game draws two codes in fixed ranges and writes each into a dialog line, so
		// every game gets its own numbers.
		var codes = GameManager.General.inputNumbers;
		Assert.InRange(codes[0], 1000, 1499);
		Assert.InRange(codes[1], 1000000, 9999999);
		Assert.Contains(codes[0].ToString(), GameManager.General.dialogTexts["BookshelfSpecial7"].lines[0]);
		Assert.Contains(codes[1].ToString(), GameManager.General.dialogTexts["PhoneBook6"].lines[1]);
		Assert.NotEmpty(GameManager.General.events);
		WaitFor(() => Scene == "Level" && GameManager.Scene.state == SceneState.Idling);
		Assert.True(GameManager.General.player != null);
	}

	[Fact]
	public void MainMenuOpensOptionsCreditsBackToTitleAndExitQuits()
	{
		Run("Return", "DownArrow", "C");
		Assert.Contains(">Full screen", Program.Describe());
		Run("X", "DownArrow", "C");
		WaitFor(() => Scene == "CreditsScreen" && GameManager.Scene.state == SceneState.Idling);
		Run("C");
		WaitFor(() => Scene == "TitleScreen" && GameManager.Scene.state == SceneState.Idling);
		Run("Return", "X");
		Assert.Equal(GameState.Event, GameManager.General.state);
		// X in the main menu goes back to the title. That is the third TitleScreen load, after the
		// first start and the return from the credits.
		WaitFor(() => log.Count(l => l == "[scene] TitleScreen") == 3 && GameManager.Scene.state == SceneState.Idling);
		// Exit is the fourth item, three rows below New game.
		Run("Return", "DownArrow", "DownArrow", "DownArrow", "C");
		WaitFor(() => Host.Quit);
		Assert.Contains("[app] quit", log);
	}

	[Fact]
	public void OptionsChangeEachSettingAndTheNextStartReadsThemBack()
	{
		// This sets full screen Yes, size 4 to 3, palette 0 to 1, sound 10 to 9 and music 10 to 8.
		// C on the last row returns to Options.
		Run("Return", "DownArrow", "C", "RightArrow", "DownArrow", "LeftArrow", "DownArrow", "RightArrow", "DownArrow", "LeftArrow", "DownArrow", "LeftArrow", "LeftArrow", "DownArrow", "C");
		Assert.Contains(">Options", Program.Describe());
		string prefs = Path.GetTempFileName();
		// Saving, resetting and loading the prefs before the scenes are registered and the title
		// is loaded makes the new start read the saved values.
		Host.SavePrefs(prefs);
		Host.Reset();
		Host.LoadPrefs(prefs);
		File.Delete(prefs);
		Program.RegisterScenes();
		Host.Load("TitleScreen");
		Run("wait 1");
		var sources = GameManager.General.transform.Find("AudioSources").GetComponentsInChildren<AudioSource>();
		Assert.Equal(0.9f, sources[0].volume, 4);
		// Sound 9 gives a volume of 0.9 on the first source. Music 8 gives 0.8 squared, 0.64, on
		// the second.
		Assert.Equal(0.8f * 0.8f, sources[1].volume, 4);
		Assert.Equal((1920, 1080, true), (Screen.width, Screen.height, Screen.fullScreen));
		Run("Return", "DownArrow", "C");
		string screen = Program.Describe();
		foreach (string row in new[] { "Full screen <Yes>", "Screen size < 3x>", "Palette       <1>", "Sound        < 9>", "Music        < 8>" })
			Assert.Contains(row, screen);
	}

	[Fact]
	public void MenuWrapsAroundAndPutsTheArrowOnEachItemsRow()
	{
		Run("Return", "UpArrow");
		// UpArrow from the first item wraps to Exit. Main menu rows start at y -44 and are 16
		// apart. Options rows start at -8 and are 24 apart.
		Assert.Equal(new Vector3(44, -44 - 3 * 16), Arrow);
		Assert.Contains(">Exit", Program.Describe());
		Run("DownArrow");
		Assert.Equal(new Vector3(44, -44), Arrow);
		Run("DownArrow", "C", "DownArrow", "DownArrow");
		Assert.Equal(new Vector3(8, -8 - 2 * 24), Arrow);
		Assert.Contains(">Palette", Program.Describe());
	}

	[Fact]
	public void OptionsValuesStayWithinTheirLimitsSilentlyPastThem()
	{
		Run("Return", "DownArrow", "C", "DownArrow");
		// Three lefts take the size from 4 to 1. The fourth stays at 1 and plays nothing.
		Press("LeftArrow", 3);
		log.Clear();
		Run("LeftArrow");
		Assert.Contains("< 1x>", Program.Describe());
		Press("RightArrow", 7);
		// Seven rights reach 7 after six moves. The seventh press is blocked and silent.
		Assert.Equal(6, log.Count(l => l == "[audio] play Menu2"));
		Assert.Equal(7, GameManager.Rendering.pixelRenderer.UpscaleFactor);
		Assert.Contains("< 7x>", Program.Describe());
		Run("DownArrow", "LeftArrow");
		// Palette wraps instead of clamping: left from 0 gives 2, and right from 2 gives 0.
		Assert.Contains("<2>", Program.Describe());
		Run("RightArrow");
		Assert.Contains("<0>", Program.Describe());
		Run("DownArrow");
		Press("LeftArrow", 10);
		Assert.Contains("Sound        < 0>", Program.Describe());
		log.Clear();
		Run("LeftArrow", "DownArrow", "RightArrow");
		Assert.DoesNotContain("[audio] play Menu2", log);
		Assert.Equal(0f, GameManager.Audio.GetSoundVolume());
		Assert.Contains("Music        <10>", Program.Describe());
	}
}
