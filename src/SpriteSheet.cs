using UnityEngine;

/// <summary>
/// The sprites cut from one image in Resources, in the order of their cells.
/// </summary>
public class SpriteSheet
{
	private Sprite[] sprites;

	public SpriteSheet(string path)
	{
		sprites = Resources.LoadAll<Sprite>(path);
	}

	public Sprite GetSprite(int index)
	{
		return sprites[index];
	}
}
