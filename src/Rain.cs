/*
 * Scrolls the child Rain down and to the left by 2 units per step, at 60 steps per second, jumping
 * back every 64 steps: timer 0 gives (0,128), and timer 63 gives (-126,2).
 */
using UnityEngine;

public class Rain : MonoBehaviour
{
    private Transform rain;
    private float timer;

    private void Start()
    {
        rain = transform.Find("Rain");
    }

    private void Update()
    {
        timer += Time.deltaTime * 60;

        if (timer >= 64)
        {
            timer -= 64;
        }

        rain.localPosition = new Vector3(Mathf.Floor(timer) * -2, 128 + Mathf.Floor(timer) * -2);
    }
}
