using UnityEngine;

/// <summary>
/// Plays the clips of its collection on its object's SpriteRenderer. The sprite is only set when
/// a clip starts or its frame changes, so a sprite set from elsewhere stays until then.
/// </summary>
public class SpriteAnimation : MonoBehaviour
{
	public SpriteAnimationCollection collection;
	public SpriteRenderer spriteRenderer;
	public bool isPlaying;
	/// <summary>
	/// The clip playing, or the last one played.
	/// </summary>
	public SpriteAnimationClip clip;

	private int row;
	private int frame;
	private float time;

	private void Awake()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	private void Update()
	{
		if (!isPlaying)
			return;
		// Time is counted in 60ths of a second, the unit of the clips' durations.
		time += Time.deltaTime * 60.0f;
		int lastFrame = frame;
		while (isPlaying && time >= clip.durations[frame])
		{
			time -= clip.durations[frame];
			if (frame < clip.durations.Length - 1)
				frame++;
			else if (clip.loop)
				frame = 0;
			else
				isPlaying = false; // A one-shot clip stays on its last frame.
		}
		if (frame != lastFrame)
			ShowFrame();
	}

	public void Play(string name)
	{
		Play(name, 0);
	}

	/// <summary>
	/// The frames are taken row rows further on in the sheet. Playing the clip that is already
	/// playing, on the same row, lets it carry on; anything else starts from the first frame.
	/// </summary>
	public void Play(string name, int row)
	{
		SpriteAnimationClip newClip = collection.GetClip(name);
		if (isPlaying && newClip == clip && row == this.row)
			return;
		clip = newClip;
		this.row = row;
		frame = 0;
		time = 0.0f;
		isPlaying = true;
		ShowFrame();
	}

	public void Stop()
	{
		isPlaying = false;
	}

	private void ShowFrame()
	{
		spriteRenderer.sprite = collection.sheet.GetSprite(clip.start + clip.sequence.values[frame] + row * collection.rowLength);
	}
}
