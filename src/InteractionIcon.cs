/*
 * Builds, on Awake, a sprite animation with five looping clips cut from the InteractionIcons
 * sheet, one per icon kind, then hides its GameObject. Show plays the clip whose name equals the
 * InteractionType's name, so each type needs a clip with exactly that name. Show only changes the
 * clip; it does not reactivate the GameObject.
 */
using UnityEngine;

//Class that handles the InteractionIcon.
public class InteractionIcon : MonoBehaviour
{
    private SpriteAnimation spriteAnimation;
    private SpriteAnimationCollection spriteAnimationCollection;

    private void Awake()
    {
        //Sets up the SpriteAnimation for the InteractionIcon.
        spriteAnimation = gameObject.AddComponent<SpriteAnimation>();
        spriteAnimationCollection = new SpriteAnimationCollection(new SpriteSheet("Graphics/InteractionIcons"), 5);
        spriteAnimationCollection.AddClip(new SpriteAnimationClip("Activate", 0, SpriteAnimationSequence.forward2, 16, true));
        spriteAnimationCollection.AddClip(new SpriteAnimationClip("Examine", 2, SpriteAnimationSequence.forward2, 24, true));
        spriteAnimationCollection.AddClip(new SpriteAnimationClip("Door", 4, SpriteAnimationSequence.forward2, 24, true));
        spriteAnimationCollection.AddClip(new SpriteAnimationClip("Take", 6, SpriteAnimationSequence.forward2, 24, true));
        spriteAnimationCollection.AddClip(new SpriteAnimationClip("Talk", 8, SpriteAnimationSequence.forward2, 24, true));
        spriteAnimation.collection = spriteAnimationCollection;

        // Starts hidden, so the icon stays invisible until something else activates it.
        gameObject.SetActive(false);
    }

    //Shows the icon.
    public void Show(InteractionType type)
    {
        spriteAnimation.Play(type.ToString());
    }
}
