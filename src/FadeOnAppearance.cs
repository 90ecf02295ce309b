/*
 * Fades every child sprite from transparent to opaque, starting each one at alpha zero in Awake.
 */
using UnityEngine;

public class FadeOnAppearance : MonoBehaviour
{
	private float alpha;
	private SpriteRenderer[] spriteRenderers;

	void Awake()
	{
		spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
		for (int i = 0; i < spriteRenderers.Length; i++)
			spriteRenderers[i].color = new Color(spriteRenderers[i].color.r, spriteRenderers[i].color.g, spriteRenderers[i].color.b, alpha);
	}
	
	void Update()
	{
		if (alpha < 1f)
		{
			// This adds 0.05 per 60 Hz frame, which is 3 per second, so full opacity takes about a
			// third of a second at any frame rate.
			alpha = Mathf.Min(alpha + 0.05f * Time.deltaTime * 60f, 1f);
			for (int i = 0; i < spriteRenderers.Length; i++)
				spriteRenderers[i].color = new Color(spriteRenderers[i].color.r, spriteRenderers[i].color.g, spriteRenderers[i].color.b, alpha);
		}
	}
}
