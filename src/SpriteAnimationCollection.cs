using System.Collections.Generic;

/// <summary>
/// The clips of one sprite sheet, found by name. rowLength is the number of frames in one row of
/// the sheet, the step between the rows that SpriteAnimation.Play can pick.
/// </summary>
public class SpriteAnimationCollection
{
	public SpriteSheet sheet;
	public int rowLength;

	private Dictionary<string, SpriteAnimationClip> clips = new Dictionary<string, SpriteAnimationClip>();

	public SpriteAnimationCollection(SpriteSheet sheet, int rowLength)
	{
		this.sheet = sheet;
		this.rowLength = rowLength;
	}

	public void AddClip(SpriteAnimationClip clip)
	{
		clips.Add(clip.name, clip);
	}

	public SpriteAnimationClip GetClip(string name)
	{
		return clips[name];
	}
}
