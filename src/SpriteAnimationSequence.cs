/// <summary>
/// A list of numbers for a clip: frame offsets from the clip's start, or frame durations.
/// </summary>
public class SpriteAnimationSequence
{
	public static readonly SpriteAnimationSequence forward2 = new SpriteAnimationSequence(new int[] { 0, 1 });

	public int[] values;

	public SpriteAnimationSequence(int[] values)
	{
		this.values = values;
	}
}
