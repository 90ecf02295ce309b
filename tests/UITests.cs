/*
 * These tests build UI components on bare objects and check what they produce. UILabel turns text
 * into letter sprites and aligns them. UIElement eases between its states on whole pixels, and
 * MenuOption waves its letters and tints them while selected.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class UITests : GameTest
{
	[Fact]
	public void UILabelShowsGlyphsFromBangSkipsSpacesAndAligns()
	{
		var label = new GameObject("Label").AddComponent<UILabel>();
		label.SetText("A b");
		// Glyph sprites count from '!', so 'A' (65) is Font_32 and 'b' (98) is Font_65. A space
		// keeps its slot but has no sprite.
		Assert.Equal(new[] { "Font_32", null, "Font_65" }, label.letters.Select(l => l.sprite?.name));
		Assert.Equal(new[] { 0f, 8f, 16f }, label.letters.Select(l => l.transform.localPosition.x));
		Assert.Equal(0f, label.lettersAnchor.localPosition.x);
		label.alignment = TextAlignment.Center;
		label.SetText("Hello");
		// Letters are 8 apart. Centring the 40-wide "Hello" puts the anchor at -20, and
		// right-aligning "Hi" puts it at -16. Only the current text's letters are kept.
		Assert.Equal(-20f, label.lettersAnchor.localPosition.x);
		label.alignment = TextAlignment.Right;
		label.SetText("Hi");
		Assert.Equal(-16f, label.lettersAnchor.localPosition.x);
		Assert.Equal(2, label.lettersAnchor.childCount);
	}

	[Fact]
	public void UIElementEasesEachModeOnWholePixelsToItsState()
	{
		var o = new GameObject("Element");
		o.SetActive(false);
		var element = o.AddComponent<UIElement>();
		element.states = new[] { new UIElementState(), new UIElementState { position = new Vector3Int(40, -40, 0), alpha = 0f } };
		var sprite = o.AddComponent<SpriteRenderer>();
		o.SetActive(true);
		// After 10 of 30 frames, t = 1/3: In gives 1/9, Out 5/9 and InOut 2/9 of the way.
		var moves = new[] { (UIEasingMode.In, 1, 4f), (UIEasingMode.Out, 0, 18f), (UIEasingMode.InOut, 1, 9f) };
		foreach (var (mode, state, x) in moves)
		{
			element.MoveTo(state, 0.5f, mode);
			Host.Step(10);
			Assert.Equal(new Vector3(x, -x), o.transform.localPosition);
			WaitFor(() => !element.IsChanging(), 1);
			Assert.Equal(new Vector3(40 * state, -40 * state), o.transform.localPosition);
			// Alpha follows the state too, going to 0 at state 1 and back to 1 at state 0.
			Assert.Equal(1 - state, sprite.color.a);
		}
	}

	[Fact]
	public void MenuOptionWavesItsWhiteLettersOnlyWhileSelected()
	{
		var o = new GameObject("Option");
		var label = o.AddComponent<UILabel>();
		var option = o.AddComponent<MenuOption>();
		label.SetText("Option");
		option.SetSelected(true);
		Host.Step();
		Assert.All(label.letters, l => Assert.Equal(Color.white, l.color));
		// Heights are Round(Sin(0.2 + i)).
		Assert.Equal(new[] { 0f, 1f, 1f, 0f, -1f, -1f }, label.letters.Select(l => l.transform.localPosition.y));
		// Deselecting turns the letters grey and puts them back on the baseline.
		option.SetSelected(false);
		Host.Step();
		Assert.All(label.letters, l => Assert.Equal(Color.grey, l.color));
		Assert.All(label.letters, l => Assert.Equal(0f, l.transform.localPosition.y));
	}
}
