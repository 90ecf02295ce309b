/*
 * These tests drive the interface through GameTest's host, beginning events directly and stepping
 * frames until Program.Describe shows the expected text. ReadDialog presses C until the dialog
 * closes, and the asserts after it check that the event finished and left its flags reset.
 */
using UnityEngine;
using Xunit;

public class InterfaceTests : GameTest
{
	/// <summary>
	/// Each check of the condition presses C once, so a dialog of any length is advanced until its
	/// box deactivates, or WaitFor fails after ten seconds.
	/// </summary>
	private static void ReadDialog()
	{
		WaitFor(() =>
		{
			Run("C");
			return !GameManager.Interface.dialogBox.gameObject.activeSelf;
		});
	}

	[Fact]
	public void InputBoxFindsItsEightDigitsThroughTheExtensionMethods()
	{
		GameManager.Interface.ShowInputBox(8, 0, "", "", "");
		for (int i = 0; i < 9; i++)
			Run("C");
		Assert.Contains("[11111111]", Program.Describe());
	}

	[Fact]
	public void DialogBoxActionShowsItsTextWithOneArgument()
	{
		// InitData fills the dialogTexts and events dictionaries so that the test's own entries
		// can be added to them.
		GameManager.General.InitData();
		GameManager.General.dialogTexts["Test"] = new DialogText("Test", "Guy", "Hello there");
		var e = new MyEvent();
		e.actions.Add(new MyEventAction(MyEventActionType.DialogBox, "Test"));
		GameManager.General.events["Test"] = e;
		GameManager.Event.Begin("Test");
		WaitFor(() => Program.Describe().Contains("Hello there"));
		ReadDialog();
		// One more frame after the box closes lets the event end before its flags are read.
		Host.Step();
		Assert.False(GameManager.Event.progress);
		Assert.Equal(GameState.Ingame, GameManager.General.state);
	}

	[Fact]
	public void CalendarShowsTheDateTwiceInOneGame()
	{
		GameManager.General.InitData();
		// Running the event a second time shows that the first run left busy and progress cleared.
		for (int i = 0; i < 2; i++)
		{
			GameManager.Event.Begin("Calendar");
			WaitFor(() => Program.Describe().Contains("Today's date is"));
			ReadDialog();
			Host.Step();
			Assert.False(GameManager.Event.busy);
			Assert.False(GameManager.Event.progress);
		}
	}
}
