/*
 * These tests check what the first start builds: the controllers on one GameManager object, the
 * camera and its renderer, default settings and window size, and the title screen. They also cover
 * the title's key handling, the Level's End object switching to the credits, and how a duplicate
 * manager is handled on a reload.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void StartSetsUpTheControllersCameraAndSavedSettingsAndShowsTheTitle()
	{
		var manager = GameManager.General.gameObject;
		Assert.Equal("GameManager", manager.name);
		Assert.All(new Component[] { GameManager.Scene, GameManager.Interface, GameManager.Input, GameManager.Event, GameManager.Rendering, GameManager.Audio }, c => Assert.Same(manager, c.gameObject));
		Assert.Equal("CamObject", GameManager.General.camera.name);
		Assert.Same(GameManager.General.camera.GetComponentInChildren<PixelRenderer>(), GameManager.Rendering.pixelRenderer);
		Assert.NotNull(GameManager.Interface.menu);
		// A size of 4 gives a window of 640 by 576, which is 160 by 144 scaled four times.
		Assert.Equal((4, 0, 1f, 1f), (GameManager.Rendering.pixelRenderer.UpscaleFactor, GameManager.Rendering.CurrentColorPalette, GameManager.Audio.GetSoundVolume(), GameManager.Audio.GetMusicVolume()));
		Assert.Equal((640, 576, false), (Screen.width, Screen.height, Screen.fullScreen));
		Run("wait 1");
		Assert.Equal("TitleScreen", Scene);
		Assert.Equal("[TitleScreen] Event", Program.Describe());
	}

	[Fact]
	public void TitleStartOpensTheMainMenu()
	{
		// On the title, C leaves the state at Event, and only Return opens the menu.
		Run("wait 1", "C");
		Assert.Equal(GameState.Event, GameManager.General.state);
		Run("Return");
		Assert.Equal(GameState.PregameMenu, GameManager.General.state);
		Assert.Contains(">New game", Program.Describe());
		Assert.Contains("[audio] play Menu (loop)", log);
	}

	[Fact]
	public void EndShownInTheLevelSwitchesToTheCredits()
	{
		StartNewGame();
		var end = GameManager.Scene.GetDynamicObject("End");
		Assert.False(end.gameObject.activeSelf);
		end.Show();
		WaitFor(() => Scene == "CreditsScreen");
	}

	[Fact]
	public void DuplicateGameManagerIsDestroyedAndTheFirstStays()
	{
		var general = GameManager.General;
		// X goes back to the title, loading it a second time. The objects list is private to Host
		// and is read through reflection, to check that only one GameManager and one CamObject
		// remain.
		Run("Return", "X");
		WaitFor(() => Scene == "TitleScreen" && log.Count(l => l == "[scene] TitleScreen") == 2);
		Run("wait 1");
		var objects = (List<GameObject>)typeof(Host).GetField("objects", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		Assert.Single(objects, o => o != null && o.name == "GameManager");
		Assert.Single(objects, o => o != null && o.name == "CamObject");
		Assert.Same(general, GameManager.General);
		Assert.True(general != null);
	}
}
