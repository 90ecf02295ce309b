/*
 * Animates a sprite from the "Graphics/Key" sheet on a looping clip. Every frame it moves a child
 * eye sprite left, centre or right to follow the player's horizontal position relative to this
 * object.
 */
using UnityEngine;

public class Key : MonoBehaviour {
	private SpriteAnimation spriteAnimation;
	private SpriteAnimationCollection spriteAnimationCollection;
	
	private GameObject eye;
	
	private void Awake() {
		spriteAnimation = gameObject.AddComponent<SpriteAnimation>();
		
		spriteAnimationCollection = new SpriteAnimationCollection(new SpriteSheet("Graphics/Key"), 1);
		spriteAnimationCollection.AddClip(new SpriteAnimationClip("Animation", 0, new SpriteAnimationSequence(new int[] { 0, 2, 0, 2 }), new SpriteAnimationSequence(new int[] { 200, 8, 100, 8 }), true));
		
		spriteAnimation.collection = spriteAnimationCollection;
		spriteAnimation.Play("Animation");
		
		eye = transform.Find("KeyEye1/Graphics").gameObject;
	}
	
	private void Update() {
		// The cast truncates toward zero, so an offset of -8.9 becomes -8 and still counts as
		// centred.
		int xDistance = (int)(GameManager.General.player.transform.position.x - transform.position.x);
		
		if(xDistance < -8) {
			eye.transform.localPosition = new Vector3(3f, -3f);
		}
		else if(xDistance >= -8 && xDistance <= 8) {
			eye.transform.localPosition = new Vector3(4f, -3f);
		}
		else {
			eye.transform.localPosition = new Vector3(5f, -3f);
		}
	}
}
