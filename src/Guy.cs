/*
 * Each frame, picks the left, center or right sprite by the player's horizontal offset from this
 * object.
 */
using UnityEngine;

public class Guy : MonoBehaviour
{
    [SerializeField] private SpriteRenderer spriteRenderer;
    public Sprite left;
    public Sprite center;
    public Sprite right;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        // The cast truncates toward zero, so -6.9 becomes -6 and shows center; left needs an
        // offset of -7 or less.
        int direction = (int) (GameManager.General.player.transform.position.x - transform.position.x);
        
        if (direction < -6)
            spriteRenderer.sprite = left;
        else if (direction >= -6 && direction <= 6)
            spriteRenderer.sprite = center;
        else
            spriteRenderer.sprite = right;
    }
}
