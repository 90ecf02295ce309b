using UnityEngine;

//Handles collisions.
public class HitRegion : MonoBehaviour
{
    public Rect dimensions;

    //Gets whether or not the Hit Region is overlapping of another Hit Region.
    public bool Overlaps(HitRegion collider)
    {
        return Overlaps(collider, Vector2.zero);
    }

    //Gets whether or not the Hit Region is overlapping of another Hit Region, with an offset.
    public bool Overlaps(HitRegion collider, Vector2 offset)
    {
        if (enabled)
        {
            if (collider.gameObject.activeInHierarchy)
            {
                // The Y axis is flipped so dimensions.y counts downward. Positions are snapped to
                // whole units: X rounds down and -Y rounds up. The offset lets a move be tested
                // before it happens, and offset.y is subtracted because of the flip.
                Rect r = new Rect(Mathf.Floor(transform.position.x) + dimensions.x + offset.x, Mathf.Ceil(-transform.position.y) + dimensions.y - offset.y, dimensions.width, dimensions.height);
                // The other region is checked without an offset or an enabled test; only its
                // active state matters.
                Rect c = new Rect(Mathf.Floor(collider.transform.position.x) + collider.dimensions.x, Mathf.Ceil(-collider.transform.position.y) + collider.dimensions.y, collider.dimensions.width, collider.dimensions.height);

                if (r.Overlaps(c))
                {
                    return true;
                }
            }
        }

        return false;
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        // Draws the box using the same downward-Y convention as Overlaps, centred on the rect.
        Gizmos.DrawWireCube(new Vector3(transform.position.x + (dimensions.width / 2 + dimensions.x), transform.position.y - (dimensions.height / 2 + dimensions.y), 0), new Vector3(dimensions.width, dimensions.height, 0));
    }
}
