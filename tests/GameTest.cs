using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on a fresh stand-in world with the example's scenes and the title loaded, and
/// keeps the log lines.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly List<string> log = new List<string>();

	protected GameTest()
	{
		Host.Reset();
		Host.Output = log.Add;
		Program.RegisterScenes();
		Host.Load("TitleScreen");
		Host.Step();
	}

	public void Dispose()
	{
		Host.Output = Console.WriteLine;
	}

	protected static string Scene { get { return SceneManager.GetActiveScene().name; } }

	/// <summary>
	/// Runs commands as the example reads them: keys held for a frame, "wait S", "axis NAME VALUE".
	/// </summary>
	protected static void Run(params string[] commands)
	{
		foreach (string command in commands)
			Program.Run(command);
	}

	/// <summary>
	/// Steps frames until the condition holds, failing after the given seconds.
	/// </summary>
	protected static void WaitFor(Func<bool> condition, float seconds = 10)
	{
		for (int i = 0; i < seconds * 60 && !condition(); i++)
			Host.Step();
		Assert.True(condition(), "timed out");
	}

	/// <summary>
	/// From the title through the main menu's New game and the intro into the Level, in game.
	/// </summary>
	protected static void StartNewGame()
	{
		Run("Return", "C");
		WaitFor(() => Scene == "Level" && GameManager.Scene.state == SceneState.Idling);
	}
}
