/*
 * Draws text as one child SpriteRenderer per character, 8 units apart, under an anchor that the
 * alignment shifts. All labels share one font sheet, loaded on the first Init.
 */
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour {
	public Transform lettersAnchor;
	
	public TextAlignment alignment;
	
	public string text = "";
	public Color color = Color.black;
	
	public int sortingOrder;
	
	public List<SpriteRenderer> letters;
	
	public static SpriteSheet font;
	
	private void Awake() {
		Init();
	}
	
	/// <summary>
	/// Creates only what is missing, so calling it again keeps the existing anchor, letters and
	/// font.
	/// </summary>
	public void Init() {
		if(font == null) {
			font = new SpriteSheet("Graphics/Font");
		}
		
		if(lettersAnchor == null) {
			lettersAnchor = new GameObject("Letters").transform;
			lettersAnchor.parent = transform;
			lettersAnchor.localPosition = Vector3.zero;
		}
		
		if(letters == null) {
			letters = new List<SpriteRenderer>();
		}
	}
	
	public void SetText(string newText) {
		text = newText;
		
		foreach(SpriteRenderer spriteRenderer in letters) {
			// DestroyImmediate removes old letters at once, before new ones are created in the
			// same call.
			DestroyImmediate(spriteRenderer.gameObject);
		}
		
		letters.Clear();
		
		for(int i = 0; i < text.Length; i++) {
			int charNum = text[i];
			// The sprite index is the character code minus 33, capped at 90. A space or lower code
			// gives a negative index and a blank renderer that still takes 8 units.
			charNum = Mathf.Min(charNum - 33, 90);
			
			GameObject letterGameObject = new GameObject(text[i] == ' ' ? "Space" : text[i].ToString()){
				transform = {
					parent = lettersAnchor,
					localPosition = new Vector2(8 * i, 0f)
				}
			};
			
			SpriteRenderer spriteRenderer = letterGameObject.AddComponent<SpriteRenderer>();
			
			if(charNum >= 0) {
				spriteRenderer.sprite = font.GetSprite(charNum);
				spriteRenderer.color = color;
				spriteRenderer.sortingLayerName = "UI";
				spriteRenderer.sortingOrder = sortingOrder;
			}
			
			letters.Add(spriteRenderer);
		}
		
		int textWidth = text.Length * 8;
		
		switch(alignment) {
			case TextAlignment.Left:
				lettersAnchor.localPosition = Vector3.zero;
				break;
			case TextAlignment.Center:
				// Uses integer division: 5 characters are 40 wide, so the anchor moves 20 to the
				// left.
				lettersAnchor.localPosition = Vector3.left * Mathf.Round(textWidth / 2);
				break;
			case TextAlignment.Right:
				lettersAnchor.localPosition = Vector3.left * textWidth;
				break;
		}
	}
	
	public void SetColor(Color color) {
		this.color = color;
		
		for(int i = 0; i < letters.Count; i++) {
			letters[i].color = color;
		}
	}
}
