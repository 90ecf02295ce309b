/*
 * Flickers a sprite by chaining Invoke calls between Light and Dark: normally the sprite stays
 * visible and each roll every 0.25 s has a 40% chance to hide it for 0.1 s, while invert keeps it
 * hidden and flashes it on instead.
 */
using UnityEngine;

public class Flicker : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    public bool invert;

    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();

        if (invert)
        {
            Dark();
        }
        else
        {
            Light();
        }
    }

    private void Dark()
    {
        spriteRenderer.enabled = !invert;
        Invoke("Light", 0.1f);
    }

    private void Light()
    {
        if (Random.value < 0.4f)
        {
            spriteRenderer.enabled = invert;
            Invoke("Dark", 0.1f);
        }
        else
        {
            Invoke("Light", 0.25f);
        }
    }
}
