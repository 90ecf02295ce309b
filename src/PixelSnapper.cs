/*
 * Floors the position to whole units in LateUpdate so the object draws pixel-aligned, then
 * restores the unfloored position at the end of the frame.
 */
using UnityEngine;
using System.Collections;

public class PixelSnapper : MonoBehaviour
{
    private Vector3 floatPosition;

    void LateUpdate()
    {
        floatPosition = transform.position;
        transform.position = new Vector3(Mathf.Floor(transform.position.x), Mathf.Floor(transform.position.y), transform.position.z);
        StartCoroutine(Reset());
    }

    private IEnumerator Reset()
    {
        yield return new WaitForEndOfFrame();
        transform.position = floatPosition;
    }
}
