/*
 * Runs the player as a per-frame state machine: free walking from held buttons with wall sliding,
 * scripted jumps, scripted straight and two-axis moves, and checks for interactions and doors in
 * front of the player. Jump, Jump2, Move, Move2, Move3, Shake and Transform are public entry
 * points, and each of them clears GameManager.Event.busy when it finishes. Shapes outside
 * Cheese..Pizza play direction clips with the shape number passed to Play, while Cheese and Pizza
 * play their own clips; SetSpriteFromExtras swaps in a single frame from a second sheet. Awake has
 * to run before any of these are called, because it builds the clips, the hit regions and the
 * child references.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    /// <summary>
    /// Starts InBed, and Update does nothing in that state until Left is pressed to jump out.
    /// </summary>
    public PlayerState state = PlayerState.InBed;
    public Direction direction = Direction.Left;
    public PlayerShape shape;
    private Direction jumpDirection = Direction.Down;
    private Vector3 jumpStartPosition = Vector3.zero;
    private Vector3 jumpEndPosition = Vector3.zero;
    /// <summary>
    /// Jump height and shake offsets go on this child, so the root transform that collision tests
    /// use stays on the ground line.
    /// </summary>
    private GameObject graphics;
    private GameObject shadow;
    private SpriteAnimation spriteAnimation;
    private SpriteAnimationCollection spriteAnimationCollection;
    private Sprite[] extraSprites;
    private float jumpTimer;
    private Vector3 moveStart;
    private Vector3 moveEnd;
    private Vector3 moveVector;
    private HitRegion hitRegion;
    private HitRegion interactionHitRegion;
    public InteractionIcon interactionIcon;
    /// <summary>
    /// While this is true, Move(Direction, int) keeps the extras sprite instead of starting a
    /// walking clip.
    /// </summary>
    private bool usingSpriteFromExtras;

    void Awake()
    {
        graphics = transform.Find("Graphics").gameObject;
        spriteAnimation = graphics.AddComponent<SpriteAnimation>();
        spriteAnimationCollection = new SpriteAnimationCollection(new SpriteSheet("Graphics/Player"), 12);
        // Clip names follow State_Direction, so Update can build them from the enum names with
        // ToString.
        spriteAnimationCollection.AddClip(new SpriteAnimationClip("Idling_Up", 0, 8, true));
        spriteAnimationCollection.AddClip(new SpriteAnimationClip("Idling_Down", 3, 8, true));
        spriteAnimationCollection.AddClip(new SpriteAnimationClip("Idling_Left", 6, 8, true));
        spriteAnimationCollection.AddClip(new SpriteAnimationClip("Idling_Right", 9, 8, true));
        // One index sequence is shared by all four walking clips.
        SpriteAnimationSequence sequence = new SpriteAnimationSequence(new int[]{1, 0, 2, 0});
        spriteAnimationCollection.AddClip(new SpriteAnimationClip("Moving_Up", 0, sequence, 8, true));
        spriteAnimationCollection.AddClip(new SpriteAnimationClip("Moving_Down", 3, sequence, 8, true));
        spriteAnimationCollection.AddClip(new SpriteAnimationClip("Moving_Left", 6, sequence, 8, true));
        spriteAnimationCollection.AddClip(new SpriteAnimationClip("Moving_Right", 9, sequence, 8, true));
        spriteAnimationCollection.AddClip(new SpriteAnimationClip("Idling_Cheese", 36, 6, true));
        spriteAnimationCollection.AddClip(new SpriteAnimationClip("Moving_Cheese", 0, new SpriteAnimationSequence(new int[]{37, 38, 37, 39, 36}), 6, false));
        spriteAnimationCollection.AddClip(new SpriteAnimationClip("Idling_Pizza", 40, 6, true));
        spriteAnimationCollection.AddClip(new SpriteAnimationClip("Moving_Pizza", 0, new SpriteAnimationSequence(new int[]{41, 42, 43, 44, 40}), 6, false));
        spriteAnimation.collection = spriteAnimationCollection;
        extraSprites = Resources.LoadAll<Sprite>("Graphics/PlayerExtras");
        // While the player is InBed, it shows an extras frame rather than an animated clip.
        spriteAnimation.spriteRenderer.sprite = extraSprites[1];
        shadow = transform.Find("Shadow").gameObject;
        shadow.SetActive(false);
        hitRegion = GetComponent<HitRegion>();
        // A second region, used only to probe in front of the player. CheckInteractions resizes it
        // to match the facing.
        interactionHitRegion = gameObject.AddComponent<HitRegion>();
        interactionHitRegion.dimensions = new Rect(7, 8, 2, 8);
        interactionIcon = GetComponentInChildren<InteractionIcon>();
    }

    void Update()
    {
        // Returns 1 near 60 fps, otherwise deltaTime times 60 capped at 8, so speeds are in pixels
        // per 60 fps frame. At 30 fps this gives 0.0333 × 60 = 2, and at 5 fps 0.2 × 60 = 12 is
        // capped to 8.
        float timeMultiplier = 1 / Time.deltaTime > 56 && 1 / Time.deltaTime < 64 ? 1 : Mathf.Min(Time.deltaTime * 60, 8);
        // Outside Ingame, only jumps and scripted moves keep running; otherwise the icon is hidden
        // and nothing else updates.
        if(GameManager.General.state != GameState.Ingame && state != PlayerState.Jumping && state != PlayerState.Translating && state != PlayerState.Translating2)
        {
            interactionIcon.gameObject.SetActive(false);
            return;
        }

        if(this.state == PlayerState.InBed)
        {
            if(GameManager.Input.GetButtonDown(Button.Left))
            {
                spriteAnimation.spriteRenderer.sprite = extraSprites[3];
                Jump(Direction.Left);
            }
        }
        else if(this.state == PlayerState.Jumping)
        {
            // Rises at 2.7 per second, so a jump lasts about 0.37 s. Clamp01 lands exactly on 1,
            // which the equality test below relies on.
            jumpTimer = Mathf.Clamp01(jumpTimer + 2.7f * Time.deltaTime);
            transform.position = Vector3.Lerp(jumpStartPosition, jumpEndPosition, jumpTimer);
            // A sine arc rounded to whole pixels: 0 at both ends and a peak of 8 at t = 0.5.
            graphics.transform.localPosition = new Vector3(0, Mathf.Round(Mathf.Sin(jumpTimer * 180 * Mathf.Deg2Rad) * 8));
            if(shape == PlayerShape.Cat)
            {
                if(jumpTimer < 0.5f)
                {
                    SetSpriteFromExtras(direction == Direction.Left ? 11 : 13);
                }
                else
                {
                    SetSpriteFromExtras(direction == Direction.Left ? 12 : 14);
                }
            }
            else if(shape == PlayerShape.Mouse)
            {
                SetSpriteFromExtras(17);
            }
            if(jumpTimer == 1.0f)
            {
                state = PlayerState.Idling;
                shadow.SetActive(false);
                // The extras sprites of a Cat or Mouse jump end with it, so a later Move animates.
                if(shape == PlayerShape.Cat || shape == PlayerShape.Mouse) { usingSpriteFromExtras = false; }
                GameManager.Event.busy = false;
                GameManager.Audio.PlaySoundShot("Land1");
            }
        }
        else if(state == PlayerState.Translating)
        {
            // Moves timeMultiplier units per frame along the facing, and snaps back to moveEnd
            // once it passes it, so overshoot never sticks.
            switch(direction)
            {
                case Direction.Up:
                    transform.Translate(0, timeMultiplier, 0);
                    if(transform.position.y >= moveEnd.y)
                    {
                        transform.position = moveEnd;
                        state = PlayerState.Idling;
                        Idle();
                        GameManager.Event.busy = false;
                    }
                    break;

                case Direction.Down:
                    transform.Translate(0, -timeMultiplier, 0);
                    if(transform.position.y <= moveEnd.y)
                    {
                        transform.position = moveEnd;
                        state = PlayerState.Idling;
                        Idle();
                        GameManager.Event.busy = false;
                    }
                    break;

                case Direction.Left:
                    transform.Translate(-timeMultiplier, 0, 0);
                    if(transform.position.x <= moveEnd.x)
                    {
                        transform.position = moveEnd;
                        state = PlayerState.Idling;
                        Idle();
                        GameManager.Event.busy = false;
                    }
                    break;

                case Direction.Right:
                    transform.Translate(timeMultiplier, 0, 0);
                    if(transform.position.x >= moveEnd.x)
                    {
                        transform.position = moveEnd;
                        state = PlayerState.Idling;
                        Idle();
                        GameManager.Event.busy = false;
                    }
                    break;
            }
        }
        else if(state == PlayerState.Translating2)
        {
            if(shape == PlayerShape.Cheese || shape == PlayerShape.Pizza)
            {
                spriteAnimation.Play("Moving_" + shape.ToString());
            }

            // Mathf.Sign gives 1 for 0, so an axis with no travel compares position >= target.
            // That is already true at the start, so the axis counts as reached.
            bool x = Mathf.Sign(moveVector.x) == 1 ? transform.localPosition.x >= moveEnd.x : transform.localPosition.x <= moveEnd.x;
            bool y = Mathf.Sign(moveVector.y) == 1 ? transform.localPosition.y >= moveEnd.y : transform.localPosition.y <= moveEnd.y;

            // Each reached axis is pinned exactly to its target and stops moving.
            if(x)
            {
                transform.localPosition = new Vector3(moveEnd.x, transform.localPosition.y, transform.localPosition.z);
            }
            if(y)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, moveEnd.y, transform.localPosition.z);
            }

            // Only unreached axes with nonzero travel advance, so a diagonal goes along both axes
            // until one finishes.
            transform.Translate((moveVector.x != 0 && !x) ? timeMultiplier * Mathf.Sign(moveVector.x) : 0, (moveVector.y != 0 && !y) ? timeMultiplier * Mathf.Sign(moveVector.y) : 0, 0);

            if(x && y)
            {
                Idle();
                GameManager.Event.busy = false;
            }
        }
        else
        {
            if(this.state == PlayerState.Moving)
            {
                // The facing sets the main axis. A held perpendicular button adds a sideways
                // component, which Move resolves against walls.
                if(direction == Direction.Up || direction == Direction.Down)
                {
                    int x = 0;
                    if(GameManager.Input.GetButton(Button.Left)) { x = -1; } // Some horizontal input buffering
                    else if(GameManager.Input.GetButton(Button.Right)) { x = 1; }
                    Move(new Vector2(x * timeMultiplier, timeMultiplier * (direction == Direction.Up ? 1 : -1)));
                }
                else if(direction == Direction.Left || direction == Direction.Right)
                {
                    int y = 0;
                    if(GameManager.Input.GetButton(Button.Up)) { y = 1; } // Some vertical input buffering
                    else if(GameManager.Input.GetButton(Button.Down)) { y = -1; }
                    Move(new Vector2(timeMultiplier * (direction == Direction.Left ? -1 : 1), y * timeMultiplier));
                }
                // Releasing any of the four buttons drops to Idling. The Idling block below runs
                // in the same frame and can pick a new direction from buttons still held.
                if(GameManager.Input.GetButtonUp(Button.Up)) { this.state = PlayerState.Idling; }
                if(GameManager.Input.GetButtonUp(Button.Down)) { this.state = PlayerState.Idling; }
                if(GameManager.Input.GetButtonUp(Button.Left)) { this.state = PlayerState.Idling; }
                if(GameManager.Input.GetButtonUp(Button.Right)) { this.state = PlayerState.Idling; }
                // With nothing held, Idle resets the clip to the idle pose for the current facing.
                if(!GameManager.Input.GetButton(Button.Up) && !GameManager.Input.GetButton(Button.Down) && !GameManager.Input.GetButton(Button.Left) && !GameManager.Input.GetButton(Button.Right))
                {
                    Idle();
                }
            }
            if(this.state == PlayerState.Idling)
            {
                // If several buttons are held, Up wins, then Down, Left and Right.
                if(GameManager.Input.GetButton(Button.Up)) { this.state = PlayerState.Moving; this.direction = Direction.Up; }
                else if(GameManager.Input.GetButton(Button.Down)) { this.state = PlayerState.Moving; this.direction = Direction.Down; }
                else if(GameManager.Input.GetButton(Button.Left)) { this.state = PlayerState.Moving; this.direction = Direction.Left; }
                else if(GameManager.Input.GetButton(Button.Right)) { this.state = PlayerState.Moving; this.direction = Direction.Right; }
            }
            if(shape < PlayerShape.Cheese || shape > PlayerShape.Pizza) // I don't feel like writing these if statements each line! ><
            {
                // For example, Moving and Left give "Moving_Left", played with the shape's enum
                // value.
                spriteAnimation.Play(this.state.ToString() + "_" + this.direction.ToString(), (int)shape);
            }
            else
            {
                if(this.state == PlayerState.Idling)
                {
                    // The Cheese or Pizza idle clip is restarted only once it has stopped playing.
                    if(!spriteAnimation.isPlaying)
                    {
                        spriteAnimation.Play("Idling_" + shape.ToString());
                    }
                }
                else
                {
                    spriteAnimation.Play("Moving_" + shape.ToString());
                }
            }
        }

        if(GameManager.General.state == GameState.Ingame && state != PlayerState.Jumping)
        {
            CheckInteractions();
        }
    }

    /// <summary>
    /// An axis-aligned offset either moves in full or, if blocked, steps one unit at a time until
    /// the next unit would collide, ending flush with the wall. A diagonal is split into x then y,
    /// so the player slides along walls. A zero offset does nothing.
    /// </summary>
    void Move(Vector3 offset)
    {
        if((offset.x != 0f && offset.y == 0f) || (offset.x == 0f && offset.y != 0f))
        {
            if(HitTest(offset) != null)
            {
                if(HitTest(offset) != null)
                {
                    while(HitTest(Vector3.Normalize(offset)) == null)
                    {
                        transform.position += Vector3.Normalize(offset);
                    }
                }
                return;
            }
            else
            {
                transform.position += offset;
                return;
            }
        }
        else if(offset.x != 0f && offset.y != 0f)
        {
            Vector3 x = new Vector3(offset.x, 0);
            Vector3 y = new Vector3(0, offset.y);
            if(HitTest(x) != null)
            {
                while(HitTest(Vector3.Normalize(x)) == null)
                {
                    transform.position += Vector3.Normalize(x);
                }
            }
            else
            {
                transform.position += x;
            }
            if(HitTest(y) != null)
            {
                while(HitTest(Vector3.Normalize(y)) == null)
                {
                    transform.position += Vector3.Normalize(y);
                }
                return;
            }
            else
            {
                transform.position += y;
                return;
            }
        }
    }

    /// <summary>
    /// Returns the first scene collision region that the body region overlaps when shifted by
    /// offset, in array order, or null.
    /// </summary>
    private HitRegion HitTest(Vector3 offset)
    {
        for(int i = 0; i < GameManager.Scene.collision.Length; i++)
        {
            if(hitRegion.Overlaps(GameManager.Scene.collision[i], offset))
            {
                return GameManager.Scene.collision[i];
            }
        }
        return null;
    }

    private void CheckInteractions()
    {
        // The probe is tall and narrow when facing up or down, and wide and short when facing left
        // or right.
        switch(direction)
        {
            case Direction.Up:
                interactionHitRegion.dimensions = new Rect(7, 9, 2, 7);
                break;

            case Direction.Down:
                interactionHitRegion.dimensions = new Rect(7, 10, 2, 7);
                break;

            case Direction.Left:
                interactionHitRegion.dimensions = new Rect(1, 11, 13, 2);
                break;

            case Direction.Right:
                interactionHitRegion.dimensions = new Rect(2, 11, 13, 2);
                break;
        }

        bool interact = false;
        for(int i = 0; i < GameManager.Scene.interactions.Length; i++)
        {
            // Button-style interactions need an active object, CanInteract, and a probe overlap; a
            // matching one shows its icon, and pressing A fires it.
            if(GameManager.Scene.interactions[i].gameObject.activeSelf && GameManager.Scene.interactions[i].manner != InteractionManner.NoInteraction && GameManager.Scene.interactions[i].CanInteract() && interactionHitRegion.Overlaps(GameManager.Scene.interactions[i].hitRegion))
            {
                interact = true;
                interactionIcon.Show(GameManager.Scene.interactions[i].Type);
                if(GameManager.Scene.interactions[i].manner == InteractionManner.Button && GameManager.Input.GetButtonDown(Button.A))
                {
                    Idle();
                    GameManager.Scene.interactions[i].OnInteract();
                    return;
                }
                else if(GameManager.Scene.interactions[i].manner == InteractionManner.Button && Input.GetKeyDown(KeyCode.U) && Application.isEditor)
                {
                    GameManager.Scene.interactions[i].gameObject.SetActive(false);
                }
            }
        }
        
        for(int i = 0; i < GameManager.Scene.interactions.Length; i++)
        {
            // Any manner other than Button, NoInteraction included, fires as soon as the body
            // overlaps, with no button press and no CanInteract check.
            if(GameManager.Scene.interactions[i].gameObject.activeSelf && GameManager.Scene.interactions[i].manner != InteractionManner.Button && hitRegion.Overlaps(GameManager.Scene.interactions[i].hitRegion))
            {
                // A player still InBed keeps that state.
                if(state != PlayerState.InBed) { Idle(); }
                GameManager.Scene.interactions[i].OnInteract();
                return;
            }
        }
        
        // Doors are tested only when nothing above matched, and only when facing up or down.
        if(!interact)
        {
            if(direction == Direction.Up || direction == Direction.Down)
            {
                for(int i = 0; i < GameManager.Scene.doors.Length; i++)
                {
                    if(interactionHitRegion.Overlaps(GameManager.Scene.doors[i].hitRegion))
                    {
                        interact = true;
                        interactionIcon.Show(InteractionType.Door);
                        if(GameManager.Input.GetButtonDown(Button.A))
                        {
                            Idle();
                            GameManager.Scene.doors[i].OnInteract();
                            return;
                        }
                    }
                }
            }
        }
        // Early returns after firing an interaction skip this, so the icon keeps its last state.
        interactionIcon.gameObject.SetActive(interact);
    }

    private void Idle()
    {
        state = PlayerState.Idling;
        // Cheese and Pizza only change state here; their current clip keeps playing.
        if(shape < PlayerShape.Cheese || shape > PlayerShape.Pizza) // I don't feel like writing these if statements each line! ><
        {
            spriteAnimation.Stop();
            spriteAnimation.Play("Idling_" + direction.ToString(), (int)shape);
        }
    }

    public void SetPosition(Vector3 position, Direction dir)
    {
        transform.position = position;
        direction = dir;
        // Moving an InBed player does not wake them.
        if(state != PlayerState.InBed)
        {
            Idle();
        }
    }

    public void SetDirection(Direction dir)
    {
        direction = dir;
        Idle();
    }

    public void SetAnimation(string name)
    {
        spriteAnimation.Play(name, (int)shape);
    }

    public void SetSpriteFromExtras(int id)
    {
        // An id of 0 means go back to normal animation, not extras frame 0.
        if(id == 0)
        {
            Idle();
            if(shape == PlayerShape.Cheese || shape == PlayerShape.Pizza)
            {
                spriteAnimation.Stop();
                spriteAnimation.Play("Idling_" + shape.ToString());
            }
            usingSpriteFromExtras = false;
            return;
        }
        // The id is used directly as an index into the sprites loaded from Graphics/PlayerExtras.
        spriteAnimation.spriteRenderer.sprite = extraSprites[id];
        usingSpriteFromExtras = true;
    }

    public void Shake(float time)
    {
        // The graphics child flips every 0.01 s until StopShaking runs after time seconds.
        Invoke("StopShaking", time);
        InvokeRepeating("Shaking", 0, 0.01f);
    }

    public void StopShaking()
    {
        graphics.transform.localPosition = Vector3.zero;
        // CancelInvoke with no argument also stops the repeating Shaking call.
        CancelInvoke();
        GameManager.Event.busy = false;
    }

    private void Shaking()
    {
        // The offset alternates -1, 1, -1 and so on.
        graphics.transform.localPosition = new Vector3(graphics.transform.localPosition.x == 0 ? -1 : graphics.transform.localPosition.x * -1, 0);
    }

    public void Transform(PlayerShape shape)
    {
        this.shape = shape;
        Idle();
        if(shape == PlayerShape.Cheese || shape == PlayerShape.Pizza)
        {
            spriteAnimation.Stop();
            spriteAnimation.Play("Idling_" + shape.ToString());
        }
        // Busy is cleared at once, because the shape change is instant.
        GameManager.Event.busy = false;
    }

    public void Jump(Direction direction)
    {
        state = PlayerState.Jumping;
        shadow.SetActive(true);
        jumpDirection = direction;
        this.direction = direction;
        jumpStartPosition = transform.position;
        switch(jumpDirection)
        {
            // Each jump covers 16 units in the given direction and ends through the Jumping branch
            // of Update.
            case Direction.Up: jumpEndPosition = transform.position + Vector3.up * 16; break;
            case Direction.Down: jumpEndPosition = transform.position + Vector3.down * 16; break;
            case Direction.Left: jumpEndPosition = transform.position + Vector3.left * 16; break;
            case Direction.Right: jumpEndPosition = transform.position + Vector3.right * 16; break;
        }
        jumpTimer = 0;
        GameManager.Audio.PlaySound("Jump");
    }

    /// <summary>
    /// The target is arbitrary and the facing is left unchanged. Cheese and Pizza get no shadow.
    /// </summary>
    public void Jump2(Vector3 position)
    {
        state = PlayerState.Jumping;
        if(shape < PlayerShape.Cheese || shape > PlayerShape.Pizza) // I don't feel like writing this if statement! ><
        {
            shadow.SetActive(true);
        }
        jumpStartPosition = transform.position;
        jumpEndPosition = position;
        jumpTimer = 0;
        GameManager.Audio.PlaySound("Jump");
    }

    public void Move(Direction direction, int amount)
    {
        // Ends through the Translating branch, which stops exactly at moveEnd.
        state = PlayerState.Translating;
        moveStart = transform.position;
        this.direction = direction;
        switch(direction)
        {
            case Direction.Up: moveEnd = new Vector3(moveStart.x, moveStart.y + amount); break;
            case Direction.Down: moveEnd = new Vector3(moveStart.x, moveStart.y - amount); break;
            case Direction.Left: moveEnd = new Vector3(moveStart.x - amount, moveStart.y); break;
            case Direction.Right: moveEnd = new Vector3(moveStart.x + amount, moveStart.y); break;
        }
        if(!usingSpriteFromExtras)
        {
            if(shape < PlayerShape.Cheese || shape > PlayerShape.Pizza) // I don't feel like writing this if statement! ><
            {
                spriteAnimation.Play("Moving_" + direction.ToString(), (int)shape);
            }
            else
            {
                spriteAnimation.Play("Moving_" + shape.ToString());
            }
        }
    }

    public void Move2(int x, int y)
    {
        state = PlayerState.Translating2;
        // From (10, 5) to (14, 20), |4| < |15|, so the player faces Up.
        if(Mathf.Abs(x - transform.position.x) > Mathf.Abs(y - transform.position.y))
        {
            direction = x < transform.position.x ? Direction.Left : Direction.Right;
        }
        else
        {
            direction = y < transform.position.y ? Direction.Down : Direction.Up;
        }
        moveStart = transform.position;
        // The target is given in absolute world coordinates, not as an offset. The dominant axis
        // of the travel sets the facing, and a tie is treated as vertical.
        moveEnd = new Vector3(x, y);
        moveVector = new Vector3(x - transform.position.x, y - transform.position.y);
        if(shape < PlayerShape.Cheese || shape > PlayerShape.Pizza) // I don't feel like writing this if statement! ><
        {
            spriteAnimation.Play("Moving_" + direction.ToString(), (int)shape);
        }
        else
        {
            spriteAnimation.Play("Moving_" + shape.ToString());
        }
    }

    public void Move3(int x, int y)
    {
        // Teleports at once, so the camera is re-centred here and busy is cleared at once.
        transform.localPosition = new Vector3(x, y);
        GameManager.General.camera.CenterToPlayer();
        GameManager.Event.busy = false;
    }
}
