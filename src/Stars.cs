/*
 * Each LateUpdate, places the child Stars at half the camera position, floored, plus offset, so
 * the layer moves at half the camera's speed.
 */
using UnityEngine;

public class Stars : MonoBehaviour
{
    private Transform stars;
    public Vector2Int offset;

    private void Start()
    {
        stars = transform.Find("Stars");
    }

    private void LateUpdate()
    {
        stars.localPosition = new Vector3(Mathf.Floor(GameManager.General.camera.transform.position.x / 2) + offset.x, Mathf.Floor(GameManager.General.camera.transform.position.y / 2) + offset.y);
    }
}
