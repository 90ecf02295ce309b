/*
 * These tests check the Level's scenery. Parts bake their tiles into one sprite, and props animate
 * over frames. Props also follow the player or the camera. Rendering snaps to whole pixels, and
 * objects fade in. Positions are set directly and frames are stepped, then sprite names, positions
 * and pixels are sampled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneryTests : GameTest
{
	/// <summary>
	/// The probe records the player's position during the GUI pass, which shows where the player is
	/// drawn in that frame.
	/// </summary>
	public class Probe : MonoBehaviour
	{
		public Vector3 seen;

		private void OnGUI()
		{
			seen = GameManager.General.player.transform.position;
		}
	}

	private static Transform Find(string part, string path)
	{
		return GameManager.Scene.GetPart(part).transform.Find(path);
	}

	private static Color Pixel(Texture2D texture, int x, int y)
	{
		// GetPixels counts rows from the bottom, so y is measured upward.
		return texture.GetPixels(x, y, 1, 1)[0];
	}

	[Fact]
	public void PartsBakeTheirTilesIntoOneSpriteOfTheirSize()
	{
		StartNewGame();
		var room1 = Find("Room1", "Tiles");
		Assert.Equal(new Rect(0, 0, 240, 176), room1.GetComponent<SpriteRenderer>().sprite.rect);
		// Baking leaves Room1's Tiles with no child tiles.
		Assert.Equal(0, room1.childCount);
		var texture = new Texture2D(16, 16);
		var pixels = Enumerable.Repeat(Color.blue, 256).ToArray();
		// Index 0 is the bottom left pixel, so green marks the tile's corner in the baked texture.
		pixels[0] = Color.green;
		texture.SetPixels(pixels);
		var part = new GameObject("Part");
		part.SetActive(false);
		var tiles = new GameObject("Tiles");
		tiles.transform.parent = part.transform;
		tiles.AddComponent<SpriteRenderer>();
		var tile = new GameObject("Tile");
		tile.transform.parent = tiles.transform;
		tile.transform.localPosition = new Vector3(16, -8);
		tile.AddComponent<SpriteRenderer>().sprite = Sprite.Create(texture, new Rect(0, 0, 16, 16), Vector2.zero, 1);
		part.AddComponent<Part>().boundaries = new Rect(0, 0, 48, 32);
		part.SetActive(true);
		var baked = tiles.GetComponent<SpriteRenderer>().sprite.texture;
		// The tile's bottom left pixel lands at 32 - 8 - 16 = 8 from the bottom.
		Assert.Equal((Color.green, Color.blue), (Pixel(baked, 16, 8), Pixel(baked, 31, 23)));
		// One pixel left of the tile or one above it is transparent, so the tile covers x 16 to 31
		// and y 8 to 23.
		Assert.Equal((Color.clear, Color.clear), (Pixel(baked, 15, 8), Pixel(baked, 16, 24)));
		Host.Step();
		Assert.Equal(0, tiles.transform.childCount);
	}

	[Fact]
	public void SceneryAnimatesOverFrames()
	{
		// A fixed seed makes the random animations repeat the same way in every run.
		Run("seed 1");
		StartNewGame();
		var glitch = Find("Room6", "Glitch");
		var sampled = new Dictionary<string, Func<object>>
		{
			["BedHead"] = () => Find("Room6", "BedHead").GetComponent<SpriteRenderer>().sprite.name,
			["Candle"] = () => Find("Room6", "Candle").GetComponent<SpriteMask>().sprite.name,
			["Flicker"] = () => Find("Room1", "Lamp/Glow").GetComponent<SpriteRenderer>().enabled,
			["Hover"] = () => Find("Room1", "Lamp").localPosition.y,
			["Rain"] = () => Find("Room1", "RainWindow/Rain").localPosition,
			["FallScroll"] = () => Find("Room6", "FallScroll").GetComponent<SpriteRenderer>().size.y,
			["Glitch"] = () => glitch.GetChild(1).GetComponent<SpriteRenderer>().enabled,
		};
		var seen = sampled.Keys.ToDictionary(k => k, k => new HashSet<object>());
		int glowing = 0;
		// 180 frames is three seconds at the 60 steps per second that WaitFor assumes.
		for (int i = 0; i < 180; i++)
		{
			Host.Step();
			foreach (var probe in sampled)
				seen[probe.Key].Add(probe.Value());
			glowing += (bool)sampled["Flicker"]() ? 1 : 0;
		}
		Assert.Contains("Level_25", seen["BedHead"]);
		Assert.True(seen["BedHead"].Count > 1);
		Assert.True(seen["Candle"].Count > 2);
		Assert.Equal(2, seen["Flicker"].Count);
		// The glow rests lit and flashes off.
		Assert.True(glowing > 120);
		// The lamp hovers over five whole heights, from -122 to -118.
		Assert.Equal(new object[] { -122f, -121f, -120f, -119f, -118f }, seen["Hover"].OrderBy(y => y));
		Assert.Equal(64, seen["Rain"].Count);
		// The rain moves along a diagonal where y minus x is always 128, through 64 different
		// places.
		Assert.All(seen["Rain"], p => Assert.Equal(128, ((Vector3)p).y - ((Vector3)p).x));
		// The falling scroll's height takes each whole value from 145 to 160.
		Assert.Equal(Enumerable.Range(145, 16).Select(h => (object)(float)h), seen["FallScroll"].OrderBy(h => h));
		Assert.Equal(2, seen["Glitch"].Count);
		Assert.True(glitch.GetChild(0).gameObject.activeSelf && glitch.GetChild(1).gameObject.activeSelf);
	}

	[Fact]
	public void SceneryFollowsThePlayerAndCameraSnapsToPixelsAndFadesIn()
	{
		StartNewGame();
		var player = GameManager.General.player.transform;
		var guy = Find("Room6", "GuySprite").GetComponent<SpriteRenderer>();
		var eye = Find("Room1", "KeyHolder/Key/Graphics/KeyEye1/Graphics");
		// The tuples are player x, the expected sprite name and the eye's x. The guy's sprite and
		// the key's eye both change with how far along the player stands.
		var places = new[] { (200, "Level_20", 3), (240, "Level_20", 4), (636, "Level_21", 5), (700, "Level_22", 5) };
		foreach (var (x, sprite, eyeX) in places)
		{
			player.position = new Vector3(x, -64);
			Host.Step();
			Assert.Equal((sprite, new Vector3(eyeX, -3)), (guy.sprite.name, eye.localPosition));
		}
		var cam = GameManager.General.camera.transform;
		var stars = Find("Room6", "StarsWindow/Stars");
		cam.position = new Vector3(300, -100);
		Host.Step();
		// The stars move at half the camera's speed: 4 units of camera movement shift them by 2.
		Assert.Equal(new Vector3(-190, -14), stars.localPosition);
		cam.position = new Vector3(304, -100);
		Host.Step();
		Assert.Equal(new Vector3(-188, -14), stars.localPosition);
		var probe = new GameObject("Probe").AddComponent<Probe>();
		player.position = new Vector3(250.5f, -60.5f);
		Host.Step();
		// The player is drawn at (250,-61), floored to whole pixels. Its transform keeps the
		// fractional position afterwards.
		Assert.Equal(new Vector3(250, -61), probe.seen);
		Assert.Equal(new Vector3(250.5f, -60.5f), player.position);
		var letter = GameManager.Scene.GetDynamicObject("Letter");
		var paper = letter.transform.Find("Graphics").GetComponent<SpriteRenderer>();
		Assert.Equal(0f, paper.color.a);
		letter.Show();
		// Letter's alpha rises from 0: it is partway after 10 frames and fully opaque by 30.
		Host.Step(10);
		Assert.InRange(paper.color.a, 0.1f, 0.9f);
		Host.Step(20);
		Assert.Equal(1f, paper.color.a);
	}
}
