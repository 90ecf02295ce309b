/*
 * Makes the child tiles flicker: every 0.1 s each tile, on its own, has a half chance of showing a
 * random sprite from sprites and is otherwise hidden. With appearRandomly, all tiles start
 * inactive and Appear activates one tile chosen at random per 0.1 s tick until none are left, then
 * stops its own repeat.
 */
using System.Collections.Generic;
using UnityEngine;

public class TileGlitcher : MonoBehaviour
{
    public bool appearRandomly;
    public Sprite[] sprites;
    private SpriteRenderer[] tiles;
    private List<GameObject> tileObjects;

    private void Start()
    {
        Transform[] children = transform.GetChildren();
        tiles = new SpriteRenderer[children.Length];

        for (int i = 0; i < children.Length; i++)
        {
            tiles[i] = children[i].GetComponent<SpriteRenderer>();
        }

        // Glitching runs on every tile, including those Appear has not activated yet.
        InvokeRepeating("Glitch", 0, 0.1f);

        if(appearRandomly)
        {
            tileObjects = new List<GameObject>();

            for (int i = 0; i < tiles.Length; i++)
            {
                tileObjects.Add(tiles[i].gameObject);
                tiles[i].gameObject.SetActive(false);
            }

            InvokeRepeating("Appear", 0, 0.1f);
        }
    }

    private void Glitch()
    {
        for (int i = 0; i < tiles.Length; i++)
        {
            if(Random.value > 0.5f)
            {
                tiles[i].enabled = true;
                tiles[i].sprite = sprites[Random.Range(0, sprites.Length)];
            }
            else
            {
                tiles[i].enabled = false;
            }
        }
    }

    private void Appear()
    {
        int r = Random.Range(0, tileObjects.Count);
        tileObjects[r].SetActive(true);
        // Removing the activated tile keeps it from being chosen again, so each tile appears
        // exactly once.
        tileObjects.Remove(tileObjects[r]);

        if(tileObjects.Count == 0)
        {
            // Only Appear stops; Glitch keeps repeating.
            CancelInvoke("Appear");
        }
    }
}
