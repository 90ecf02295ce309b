/*
 * Blinks a sprite by alternating between two Invoke timers. heads[0] shows for 0.2 s, then a
 * random one of heads[1] to heads[3], never the previous one, shows for 1 to 2 s, and the cycle
 * repeats.
 */
using UnityEngine;

public class BedHead : MonoBehaviour
{

	private SpriteRenderer spriteRenderer;
	public Sprite[] heads;
	private int previousEyes = -1;

	private void Awake()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
		CloseEyes();
	}

	private void OpenEyes()
	{
		int random = 0;
		do
		{
			random = Random.Range(1, 4);
		} while (random == previousEyes && random != 0);
		spriteRenderer.sprite = heads[random];
		previousEyes = random;
		Invoke("CloseEyes", Random.Range(1.0f, 2.0f));
	}

	private void CloseEyes()
	{
		spriteRenderer.sprite = heads[0];
		Invoke("OpenEyes", 0.2f);
	}
}
