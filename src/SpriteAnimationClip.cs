/// <summary>
/// A named run of frames; each frame shows the sprite at start + its sequence value, for its
/// duration in 60ths of a second.
/// </summary>
public class SpriteAnimationClip
{
	public string name;
	public int start;
	public SpriteAnimationSequence sequence;
	public float[] durations;
	public bool loop;

	/// <summary>
	/// A clip of the single frame start.
	/// </summary>
	public SpriteAnimationClip(string name, int start, int fps, bool loop) : this(name, start, new SpriteAnimationSequence(new int[] { 0 }), fps, loop)
	{
	}

	public SpriteAnimationClip(string name, int start, SpriteAnimationSequence sequence, int fps, bool loop)
	{
		this.name = name;
		this.start = start;
		this.sequence = sequence;
		this.loop = loop;
		durations = new float[sequence.values.Length];
		for (int i = 0; i < durations.Length; i++)
		{
			durations[i] = 60.0f / fps;
		}
	}

	/// <summary>
	/// Each frame is shown for its own duration, in 60ths of a second.
	/// </summary>
	public SpriteAnimationClip(string name, int start, SpriteAnimationSequence frames, SpriteAnimationSequence durations, bool loop)
	{
		this.name = name;
		this.start = start;
		sequence = frames;
		this.loop = loop;
		this.durations = new float[durations.values.Length];
		for (int i = 0; i < this.durations.Length; i++)
		{
			this.durations[i] = durations.values[i];
		}
	}
}
