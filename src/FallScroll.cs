using UnityEngine;

public class FallScroll : MonoBehaviour
{
    SpriteRenderer spriteRenderer;
    float timer;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        //Tried to limit framerate dependency here
        float deltaTime = Time.deltaTime * 60f;
        deltaTime = Mathf.Round(deltaTime * 100.0f) / 100.0f;   //some weirdness with the Time.deltaTime's precision so had to round it because sometimes deltaTime would come out as 0.999999 instead of 1.f
        // One frame at 60 fps adds 1, so a full 16-step cycle lasts 16 such frames.
        timer += deltaTime;

        if (timer >= 16f)
        {
            timer -= 16f;
        }   

        // Height runs from 160 down to 145; a timer of 3.7 gives 157.
        spriteRenderer.size = new Vector2(spriteRenderer.size.x, 160f - Mathf.Floor(timer));    //changes the size of the sprite based on timer
    }
}
