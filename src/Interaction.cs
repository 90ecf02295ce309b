/*
 * Holds an interactable's list of states, each pairing an event id with an icon type, and tracks
 * which state is current. CanInteract accepts the player only when facing a side enabled in
 * angles, and OnInteract starts the current state's event only if the general event table holds
 * its id.
 */
using UnityEngine;

//Class that handles all interactions in the game.
public class Interaction : MonoBehaviour
{
    public HitRegion hitRegion;
    public InteractionManner manner = InteractionManner.Button;
    public InteractionAngles angles;
    public bool DisableOnStart;
    public InteractionState[] states;
    /// <summary>
    /// Used as an index into states by Type and OnInteract, so it has to stay inside the array.
    /// </summary>
    public int currentState;

    public InteractionType Type { get { return states[currentState].type; } }

    private void Awake()
    {
        hitRegion = GetComponent<HitRegion>();
    }

    public void SetReady()
    {
        // Deactivates the whole GameObject, not just this component.
        if(DisableOnStart)
        {
            gameObject.SetActive(false);
        }
    }

    //Sets the current state.
    public void SetState(int value)
    {
        currentState = value;
    }

    //Selects the next state.
    public void NextState()
    {
        currentState++;
    }

    //Select the previous state.
    public void PreviousState()
    {
        currentState--;
    }

    //Test whether or not the current Interaction can execute.
    public bool CanInteract()
    {
        // The player's facing is mapped to the opposite side of the object: facing Up means the
        // player is below it, so the bottom flag decides.
        switch (GameManager.General.player.direction)
        {
            case Direction.Up:
                return angles.bottom;
            case Direction.Down:
                return angles.top;
            case Direction.Left:
                return angles.right;
            case Direction.Right:
                return angles.left;
            default:
                return false;
        }
    }

    //Executes the Interaction's event.
    public void OnInteract()
    {
        if (!GameManager.General.events.ContainsKey(states[currentState].id))
        {
            // An unknown id is logged and the interaction does nothing.
            print("Event " + states[currentState].id + " doesn't exist.");
            return;
        }

        GameManager.Event.Begin(states[currentState].id);
    }
}

[System.Serializable]
public class InteractionState
{
    public string id;
    public InteractionType type;
}

[System.Serializable]
public class InteractionAngles
{
    /// <summary>
    /// Every side accepts interaction until turned off.
    /// </summary>
    public bool top = true;
    public bool bottom = true;
    public bool left = true;
    public bool right = true;
}
