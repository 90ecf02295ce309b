/*
 * Bobs the object vertically around its Awake-time local position along a sine wave, rounding the
 * offset to whole units.
 */
using UnityEngine;

public class Hover : MonoBehaviour
{
    private Vector3 position;
    public float intensity;
    public float speed;
    public float offset;

    private void Awake()
    {
        position = transform.localPosition;
    }

    private void Update()
    {
        transform.localPosition = new Vector3(position.x, position.y + Mathf.Round(Mathf.Sin((Time.time + offset) * speed) * intensity));
    }
}
