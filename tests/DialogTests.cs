/*
 * Checks the dialog and input boxes by running events, pressing C and reading back the letters
 * shown. Shown joins the names of the enabled letter renderers that have a sprite, so the blanks
 * between words drop out and a page reads like "Hey!Wake". Read records each paused page and
 * presses C until the event ends or the input box opens. Say replaces the game's texts with short
 * test texts and starts a single dialog action on them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class DialogTests : GameTest
{
	private static DialogBox Box { get { return GameManager.Interface.dialogBox; } }

	private static string Shown()
	{
		return string.Concat(Box.transform.Find("Lines").GetComponentsInChildren<SpriteRenderer>().Where(r => r.enabled && r.sprite != null).Select(r => r.name));
	}

	private static bool Named(string talker)
	{
		return Box.transform.Find("Name" + talker).gameObject.activeSelf;
	}

	private int Menu4()
	{
		// Menu4 plays when a dialog closes, so this counts the closes that make a sound.
		return log.Count(l => l == "[audio] play Menu4");
	}

	private static List<string> Read(string id = null)
	{
		if (id != null)
			GameManager.Event.Begin(id);
		var pages = new List<string>();
		WaitFor(() =>
		{
			if (Box.state == DialogBoxState.Paused)
			{
				pages.Add(Shown());
				Run("C");
			}
			// Stopping when the input box opens leaves the entry to the caller.
			return !GameManager.Event.progress || GameManager.Interface.inputBox.gameObject.activeSelf;
		});
		return pages;
	}

	private static void Say(string ids, bool specific, params string[] texts)
	{
		GameManager.General.InitData();
		foreach (string text in texts)
		{
			string[] t = text.Split('=');
			// Each "id=text" pair becomes a text spoken by Phone; in these texts '#' starts a new
			// line and '@' turns grey letters on or off.
			GameManager.General.dialogTexts[t[0]] = new DialogText(t[0], "Phone", t[1]);
		}
		var e = new MyEvent();
		e.actions.Add(new MyEventAction(specific ? MyEventActionType.DialogBoxSpecific : MyEventActionType.DialogBox, ids));
		GameManager.General.events["Test"] = e;
		GameManager.Event.Begin("Test");
		// This returns with the first page paused and one frame past the pause.
		WaitFor(() => Box.state == DialogBoxState.Paused);
		Host.Step();
	}

	[Fact]
	public void OpeningTypesThirtyLettersASecondPagesToTheNextTalkerAndTypesFastOnA()
	{
		StartNewGame();
		WaitFor(() => Box.gameObject.activeSelf);
		Host.Step(12);
		Assert.Equal("", Shown());
		// 14 frames type 7 letters and skip the blank between them.
		Host.Step(14);
		Assert.Equal("Hey!Wake", Shown());
		Assert.True(Named("Magickey") && !Named("You"));
		WaitFor(() => Box.state == DialogBoxState.Paused);
		// Paging to another talker plays Menu1 and switches the name plate from Magickey to You.
		Run("C");
		Assert.Equal("[audio] play Menu1", log[^1]);
		Assert.True(Named("You") && !Named("Magickey"));
		WaitFor(() => Box.state == DialogBoxState.Progressing);
		Run("C");
		Assert.Equal("Mmh..", Shown());
		// Each page after a scroll keeps the last line of the page before, so the pages overlap.
		Assert.Equal(new[] { "Mmh...Whoistalking?", "Me,thekeyonthenightstand!", "thenightstand!PressLEFTto", "PressLEFTtogetup." }, Read());
		Assert.Equal(1, Menu4());
		Assert.Equal(GameState.Ingame, GameManager.General.state);
	}

	[Fact]
	public void LevelTextsFollowTheShapeComeAtRandomShowTheDateAndOneCloseIsMuted()
	{
		// A fixed seed makes the random Magickey texts repeatable.
		Run("seed 1");
		StartNewGame();
		Read();
		Assert.Equal(new[] { "That'sme.Lookinggood!" }, Read("Mirror1"));
		Assert.Equal(new[] { "Acat?!Meow." }, Read("Mirror2"));
		var random = new HashSet<string>();
		for (int i = 0; i < 8; i++)
			random.UnionWith(Read("Magickey"));
		// Eight reads of the random text give three different ones.
		Assert.Equal(3, random.Count);
		var date = Read("Calendar");
		Assert.StartsWith("Today'sdateis" + DateTime.Now.ToString("MMMMd,", CultureInfo.InvariantCulture), date[0]);
		Assert.EndsWith(DateTime.Now.Year + "!", date[^1]);
		// SafeRight shows two pages but adds only one Menu4, so one of its closes is silent.
		int closes = Menu4();
		Assert.Equal(2, Read("SafeRight").Count);
		Assert.Equal(closes + 1, Menu4());
		Read("SafeOpen");
		Assert.Equal(closes + 2, Menu4());
	}

	[Fact]
	public void TextOfThreeLinesPausesAfterTheSecondAndThirdAndScrollsOneLine()
	{
		Say("T1, T2", false, "T1=abc#def#ghi", "T2=x");
		var lines = Box.transform.Find("Lines");
		// Two lines, "abc" and "def", show before the first pause.
		Assert.Equal("abcdef", Shown());
		Assert.True(Box.transform.Find("Arrow").GetComponent<SpriteRenderer>().enabled);
		Run("C");
		Assert.Equal(DialogBoxState.Shifting, Box.state);
		Host.Step(5);
		Assert.Equal(8, lines.localPosition.y);
		Assert.False(lines.Find("Line 0").gameObject.activeSelf);
		Host.Step(6);
		Assert.Equal(16, lines.localPosition.y);
		WaitFor(() => Box.state == DialogBoxState.Paused);
		Assert.Equal("defghi", Shown());
		Run("C");
		WaitFor(() => Box.state == DialogBoxState.Paused);
		Assert.Equal("x", Shown());
		// A new text resets the scroll, and its last page has no arrow.
		Assert.Equal(0, lines.localPosition.y);
		Assert.False(Box.transform.Find("Arrow").GetComponent<SpriteRenderer>().enabled);
		Run("C");
		Assert.False(Box.gameObject.activeSelf);
		Assert.Equal("[audio] play Menu4", log[^1]);
	}

	[Fact]
	public void ColourTagsGreyLettersWithoutTakingAPlaceAndSpecificIdsEachGetTheShape()
	{
		StartNewGame();
		Read();
		// With the specific action, each id gets the player's shape added, giving C-Human and
		// D-Human.
		Say("C, D", true, "C-Human=@ab@cdefghijklmnopqr", "D-Human=s");
		var line = Box.transform.Find("Lines/Line 0");
		Assert.Equal("abcdefghijklmnopqr", Shown());
		var grey = new Color(0.75f, 0.75f, 0.75f);
		// The '@' signs take no cell, so children 0 to 3 hold a, b, c and d, and only the first
		// two are grey.
		Assert.Equal(new[] { grey, grey, Color.black, Color.black }, Enumerable.Range(0, 4).Select(i => line.GetChild(i).GetComponent<SpriteRenderer>().color));
		Run("C");
		WaitFor(() => Box.state == DialogBoxState.Paused);
		Assert.Equal("s", Shown());
	}

	[Fact]
	public void SafeTakesCodeAFromTheKeypadAndRunsItsWrongAndRightEvents()
	{
		Run("seed 1");
		StartNewGame();
		Read();
		Run("LeftArrow", "wait 0.5", "UpArrow 40", "RightArrow 100", "DownArrow 48", "RightArrow", "C");
		Assert.Equal(new[] { "Asafewitha4-digitlock." }, Read());
		Run("C", "UpArrow", "LeftArrow", "C");
		Assert.Contains("[audio] play Wrong", log);
		Assert.Equal(new[] { "Wrongcode." }, Read());
		Run("C");
		Read();
		Run("C", "C", "RightArrow", "C", "LeftArrow", "DownArrow", "C");
		// Program.Describe shows the code entered so far in brackets.
		Assert.Contains("[1124]", Program.Describe());
		Run("DownArrow", "DownArrow", "LeftArrow", "C");
		Assert.Contains("[audio] play Unlock", log);
		Read();
		Assert.True(GameManager.Scene.GetDynamicObject("Letter").gameObject.activeSelf);
		Assert.Equal(InteractionType.Take, GameManager.Scene.GetInteraction("Safe").Type);
	}

	[Fact]
	public void InputBoxTakesTheActionsDigitCountWrapsAndDeletesWithBOrItsKey()
	{
		StartNewGame();
		Read();
		Read("Phone");
		// After eight presses of C the entry holds seven 1s, and an underscore marks each empty
		// place, as after X.
		Run(Enumerable.Repeat("C", 8).ToArray());
		Assert.Contains("[1111111]", Program.Describe());
		Run("X");
		Assert.Contains("[111111_]", Program.Describe());
		// Up wraps to the bottom row, on the delete key.
		Run("UpArrow", "C");
		Assert.Contains("[11111__]", Program.Describe());
		Run("LeftArrow", "LeftArrow", "C");
		Assert.Contains("[111110_]", Program.Describe());
		Run("RightArrow", "RightArrow", "DownArrow", "C");
		Assert.Contains("[1111101]", Program.Describe());
	}

	[Fact]
	public void DeleteOnAnEmptyEntryCancelsAndAnEmptyEntryIsWrong()
	{
		StartNewGame();
		Read();
		Read("Phone");
		// One digit, one delete, and then a delete on the empty entry cancels with Menu6.
		Run("C", "X", "X");
		Assert.Equal("[audio] play Menu6", log[^1]);
		Assert.Equal(new[] { "Ihangup." }, Read());
		Read("Phone");
		Run("UpArrow", "LeftArrow", "C");
		Assert.Equal(new[] { "Thisnumberdoesnotexist." }, Read());
	}
}
