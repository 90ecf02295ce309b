/*
 * Runs a 3 by 4 on-screen keypad for entering a numeric code. Show sets the digit count, answer
 * and three event ids, then resets the arrow and digit slots. Each Update moves the arrow with
 * wrapping, blinks the next empty slot, and on A either types a digit, deletes or submits.
 * Submitting compares the typed number with the answer and queues the matching event, and deleting
 * from an empty code queues the cancel event. Both paths hide the box and clear the event
 * controller's busy flag.
 */
using UnityEngine;

//Handles the input box and its interactions.
public class InputBox : MonoBehaviour
{
    /// <summary>
    /// Grid cell under the arrow: x is the column 0 to 2, y is the row 0 to 3.
    /// </summary>
    private Vector3 arrowPosition = Vector3.zero;
    private Transform arrow;
    private Transform arrowGraphics;
    private float arrowTimer;
    private float positionTimer;
    private SpriteRenderer resultPanel;
    private SpriteRenderer[] digits;
    /// <summary>
    /// Indices 0 to 9 hold the digit images, and index 10 is the blank shown in an empty slot.
    /// </summary>
    public Sprite[] digitSprites;
    /// <summary>
    /// Index of the next slot to fill; it equals digitAmount once every slot is full.
    /// </summary>
    private int currentDigit;
    private int correctNumber;
    private int digitAmount = 8;
    private string eventCorrect = "";
    private string eventIncorrect = "";
    private string eventCancel = "";

    private void Awake()
    {
        arrow = transform.Find("Arrow");
        arrowGraphics = arrow.transform.Find("Graphics");
        resultPanel = transform.Find("ResultPanel").GetComponent<SpriteRenderer>();
        // Child order of the result panel sets the left-to-right order of the slots.
        GameObject[] d = resultPanel.transform.GetChildrenAsGameObjects();
        digits = new SpriteRenderer[d.Length];

        //Makes an array out of all the digits in the panel.
        for (int i = 0; i < digits.Length; i++)
        {
            digits[i] = d[i].GetComponent<SpriteRenderer>();
        }
    }

    private void Update()
    {
        //Updates local timer.
        arrowTimer += Time.deltaTime;
        positionTimer += Time.deltaTime;

        //Moves the arrow graphic from left to right and back.
        if (arrowTimer >= 0.26666666666666667f)
        {
            // Swaps between zero and one unit right every 0.2667 s, making the arrow nudge
            // sideways.
            arrowGraphics.localPosition = arrowGraphics.localPosition == Vector3.zero ? Vector3.right : Vector3.zero;
            arrowTimer -= 0.26666666666666667f;
        }

        //Blinks the active digit.
        if (positionTimer >= 0.13333333333333333f)
        {
            // Once every slot is full nothing blinks, because there is no next slot.
            if (currentDigit < digitAmount)
            {
                digits[currentDigit].enabled = !digits[currentDigit].enabled;
            }

            positionTimer -= 0.13333333333333333f;
        }

        //Moves the arrow on user input.
        if (GameManager.Input.GetButtonDown(Button.Up))
        {
            // Each direction wraps around, so Up from row 0 lands on row 3.
            arrowPosition.y--;

            if (arrowPosition.y < 0)
            {
                arrowPosition.y = 3;
            }
        }

        if (GameManager.Input.GetButtonDown(Button.Down))
        {
            arrowPosition.y++;

            if (arrowPosition.y > 3)
            {
                arrowPosition.y = 0;
            }
        }

        if (GameManager.Input.GetButtonDown(Button.Left))
        {
            arrowPosition.x--;

            if (arrowPosition.x < 0)
            {
                arrowPosition.x = 2;
            }
        }

        if (GameManager.Input.GetButtonDown(Button.Right))
        {
            arrowPosition.x++;

            if (arrowPosition.x > 2)
            {
                arrowPosition.x = 0;
            }
        }

        //Plays a sound when the arrow moves.
        if (GameManager.Input.GetButtonDown(Button.Up) || GameManager.Input.GetButtonDown(Button.Down) || GameManager.Input.GetButtonDown(Button.Left) || GameManager.Input.GetButtonDown(Button.Right))
        {
            GameManager.Audio.PlaySound("Menu1");
        }

        //Calculates the arrow's position.
        arrow.localPosition = new Vector3(56 + (arrowPosition.x * 16), -56 - (arrowPosition.y * 16));

        //Builds the code the user has put in.
        if (GameManager.Input.GetButtonDown(Button.A))
        {
            //Determines number.
            int n = 0;

            // Rows 0 to 2 map to 1 to 9 like a phone pad; in row 3, left is delete (10), middle is
            // 0 and right is confirm (11).
            if (arrowPosition.x == 0 && arrowPosition.y == 0) { n = 1; }
            if (arrowPosition.x == 1 && arrowPosition.y == 0) { n = 2; }
            if (arrowPosition.x == 2 && arrowPosition.y == 0) { n = 3; }
            if (arrowPosition.x == 0 && arrowPosition.y == 1) { n = 4; }
            if (arrowPosition.x == 1 && arrowPosition.y == 1) { n = 5; }
            if (arrowPosition.x == 2 && arrowPosition.y == 1) { n = 6; }
            if (arrowPosition.x == 0 && arrowPosition.y == 2) { n = 7; }
            if (arrowPosition.x == 1 && arrowPosition.y == 2) { n = 8; }
            if (arrowPosition.x == 2 && arrowPosition.y == 2) { n = 9; }
            if (arrowPosition.x == 1 && arrowPosition.y == 3) { n = 0; }
            if (arrowPosition.x == 0 && arrowPosition.y == 3) { n = 10; }
            if (arrowPosition.x == 2 && arrowPosition.y == 3) { n = 11; }

            // Typing a digit is ignored once all slots are full.
            if (n < 10 && currentDigit < digitAmount)
            {
                //Places number in the digits line.
                digits[currentDigit].sprite = digitSprites[n];
                digits[currentDigit].enabled = true;
                // The name holds the typed digit, and submitting reads it back from here.
                digits[currentDigit].name = n.ToString();
                currentDigit = Mathf.Min(currentDigit + 1, digitAmount);
                GameManager.Audio.PlaySound("Menu3");
            }
            else if (n == 10)
            {
                //Removes last number.
                RemoveNumber();
            }
            else if (n == 11)
            {
                string userNumber = "";

                // Only active slots whose name is one character hold typed digits, because blank
                // slots are named Digit.
                for (int i = 0; i < digits.Length; i++)
                {
                    if (digits[i].gameObject.activeSelf && digits[i].name.Length == 1)
                    {
                        userNumber += digits[i].name; 
                    }
                }

                GameManager.Interface.HideInputBox();
                // Leading zeros are lost in parsing: typing 0042 gives 42, which matches a
                // correctNumber of 42. An empty entry always counts as incorrect.
                GameManager.Event.AddActions(userNumber != "" ? (int.Parse(userNumber) == correctNumber ? eventCorrect : eventIncorrect): eventIncorrect);
                // Clearing busy lets the event controller run the actions just added.
                GameManager.Event.busy = false;
                GameManager.Audio.PlaySound("Menu5");
            }
        }

        //Removes last number.
        if (GameManager.Input.GetButtonDown(Button.B))
        {
            RemoveNumber();
        }
    }

    //Initiates an ImputBox with specified contents.
    public void Show(int digitAmount, int correctNumber, string eventCorrect, string eventIncorrect, string eventCancel)
    {
        this.digitAmount = digitAmount;
        this.correctNumber = correctNumber;
        this.eventCorrect = eventCorrect;
        this.eventIncorrect = eventIncorrect;
        this.eventCancel = eventCancel;

        //Resets some stuff.
        currentDigit = 0;
        arrowPosition = Vector3.zero;
        // Same formula as in Update; cell (0,0) gives (56,-56) and cell (2,3) gives (88,-104).
        arrow.localPosition = new Vector3(56 + (arrowPosition.x * 16), -56 - (arrowPosition.y * 16));

        //Preps the digits list.
        for (int d = 0; d < digits.Length; d++)
        {
            digits[d].sprite = digitSprites[10];
            digits[d].name = "Digit";
            // Slots beyond digitAmount are deactivated, so they neither show nor count when
            // submitting.
            digits[d].gameObject.SetActive(d < digitAmount ? true : false);
            digits[d].enabled = true;
        }

        // The panel grows by 8 per digit and is centred in a 160-wide area: 4 digits give a width
        // of 48 at x 56.
        resultPanel.size = new Vector2(16 + (digitAmount * 8), resultPanel.size.y);
        resultPanel.transform.localPosition = new Vector3((160 - resultPanel.size.x) / 2, resultPanel.transform.localPosition.y);
    }

    //Removes the last number from the result box.
    private void RemoveNumber()
    {
        if (currentDigit > 0)
        {
            // The slot under the cursor is reset to a visible blank, since blinking may have left
            // it hidden; when full, the cursor is past the last slot and there is nothing to
            // reset.
            if (currentDigit < digitAmount)
            {
                digits[currentDigit].sprite = digitSprites[10];
                digits[currentDigit].enabled = true;
            }
            
            currentDigit = Mathf.Max(currentDigit - 1, 0);
            // With currentDigit at 3, slot 3 becomes blank and the cursor moves to slot 2, which
            // is cleared and becomes the blinking slot.
            digits[currentDigit].sprite = digitSprites[10];
            digits[currentDigit].name = "Digit";
            GameManager.Audio.PlaySound("Menu4");
        }
        else
        {
            //Cancel whole code
            GameManager.Interface.HideInputBox();
            // Deleting with no digits typed cancels the whole input.
            GameManager.Event.AddActions(eventCancel);
            GameManager.Event.busy = false;
            GameManager.Audio.PlaySound("Menu6");
        }
    }
}
