/*
 * Copies the pixels of every child sprite under "Tiles" into one transparent texture sized to
 * boundaries. It shows that texture as a single background sprite and destroys the tile objects.
 */
using UnityEngine;

public class Part : MonoBehaviour {
	public Rect boundaries;
	public string music = "";
	
	private void Awake() {
		Transform tiles = transform.Find("Tiles");
		
		Texture2D texture = new Texture2D((int)boundaries.width, (int)boundaries.height, TextureFormat.ARGB32, false);
		texture.filterMode = FilterMode.Point;
		texture.wrapMode = TextureWrapMode.Clamp;
		
		SpriteRenderer tilesSpriteRenderer = tiles.gameObject.GetComponent<SpriteRenderer>();
		tilesSpriteRenderer.sprite = Sprite.Create(texture, new Rect(0f, 0f, boundaries.width, boundaries.height), Vector2.up, 1f);
		tilesSpriteRenderer.sortingLayerName = "Background";
		
		// Clears every pixel first, so areas that no tile covers stay transparent.
		for(int y = 0; y < texture.height; y++) {
			for(int x = 0; x < texture.width; x++) {
				texture.SetPixel(x, y, Color.clear);
			}
		}
		
		for(int i = 0; i < tiles.childCount; i++) {
			Transform tile = tiles.GetChild(i);
			
			SpriteRenderer tileSpriteRenderer = tile.GetComponent<SpriteRenderer>();
			Rect rect = tileSpriteRenderer.sprite.rect;
			Color[] pixels = tileSpriteRenderer.sprite.texture.GetPixels((int)rect.x, (int)rect.y, (int)rect.width, (int)rect.height);
			
			// Texture rows count up from the bottom, while tile y runs downward. In a 128-high
			// texture, a tile at y = -32 starts at row 128 - 32 - 16 = 80.
			texture.SetPixels((int)tile.localPosition.x, texture.height - (int)Mathf.Abs(tile.localPosition.y) - 16, (int)rect.width, (int)rect.height, pixels);
			
			// Destroy is deferred to the end of the frame, so childCount and the child indices
			// stay stable during the loop.
			Destroy(tile.gameObject);
		}
		
		texture.Apply();
	}
	
	private void OnDrawGizmosSelected() {
		Gizmos.color = Color.blue;
		
		Gizmos.DrawWireCube(new Vector3(transform.position.x + (boundaries.width / 2f + boundaries.x), transform.position.y - (boundaries.height / 2f + boundaries.y), 0f), new Vector3(boundaries.width, boundaries.height, 0f));
	}
}
