/*
 * Flickers a sprite mask. Every 6 frames at 60 fps (0.1 s) it switches to a random one of
 * sprites[0] to sprites[3], never the last one shown.
 */
using UnityEngine;

public class Candle : MonoBehaviour
{

	private SpriteMask mask;
	public Sprite[] sprites;
	private int lastSprite;

	private float timer;

	private void Awake()
	{
		mask = GetComponent<SpriteMask>();
	}

	private void Update()
	{
		timer += Time.deltaTime * 60.0f;
		if (timer >= 6.0f)
		{
			int random = 0;
			do
			{
				random = Random.Range(0, 4);
			} while (random == lastSprite);
			lastSprite = random;
			mask.sprite = sprites[random];
			// Subtracting keeps leftover time, so slow frames do not delay later changes.
			timer -= 6.0f;
		}
	}

}
