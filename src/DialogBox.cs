using System.Collections.Generic;
using UnityEngine;

//Handles the dialog box and its interactions.
public class DialogBox : MonoBehaviour
{
    public DialogBoxState state;
    private SpriteSheet font;
    private List<DialogText> texts;
    private int currentText;
    public float progress;
    private float progressSpeedNormal = 30;
    private float progressSpeedFast = 120;
    private float progressSpeed;
    public int currentLine;
    private int lineAmount;
    private GameObject linesContainer;
    private TextboxLine[] lines;
    private class TextboxLine
    {
        public GameObject gameObject;
        public SpriteRenderer[] letters;
        public TextboxLine(string name, Vector3 position, Transform parent)
        {
            gameObject = new GameObject(name);
            gameObject.transform.parent = parent;
            gameObject.transform.localPosition = position;
            // 18 letter slots per line, 8 units apart.
            letters = new SpriteRenderer[18];

            for (int l = 0; l < letters.Length; l++)
            {
                GameObject letter = new GameObject("Letter");
                letter.transform.parent = gameObject.transform;
                letter.transform.localPosition = new Vector3(l * 8, 0);
                letters[l] = letter.AddComponent<SpriteRenderer>();
                letters[l].sortingLayerName = "UI";
                letters[l].sortingOrder = 10;
            }
        }
    }
    private SpriteRenderer arrow;
    private float arrowTimer;
    private List<GameObject> names;
    public bool muteCloseSound;

    private void Awake()
    {
        font = new SpriteSheet("Graphics/Font");

        arrow = transform.Find("Arrow").GetComponent<SpriteRenderer>();
        arrow.enabled = false;
        
        linesContainer = new GameObject("Lines");
        linesContainer.transform.parent = transform;
        linesContainer.transform.localPosition = Vector3.zero;

        // Five lines, 16 units apart. Only two lines fit at once, which is why ShiftLines scrolls
        // up by 16.
        lines = new TextboxLine[5];
        lines[0] = new TextboxLine("Line 0", new Vector3(8, -8), linesContainer.transform);
        lines[1] = new TextboxLine("Line 1", new Vector3(8, -24), linesContainer.transform);
        lines[2] = new TextboxLine("Line 2", new Vector3(8, -40), linesContainer.transform);
        lines[3] = new TextboxLine("Line 3", new Vector3(8, -56), linesContainer.transform);
        lines[4] = new TextboxLine("Line 4", new Vector3(8, -72), linesContainer.transform);

        texts = new List<DialogText>();
        names = new List<GameObject>();
        names.Add(transform.Find("NameYou").gameObject);
        names.Add(transform.Find("NameMagickey").gameObject);
        names.Add(transform.Find("NameGuy").gameObject);
        names.Add(transform.Find("NamePhone").gameObject);
    }

    private void Update()
    {
        //Hides box on input (debug)
        if (state != DialogBoxState.Hidden)
        {
            if (Input.GetKeyDown(KeyCode.I))
            {
                if (Application.isEditor)
                {
                    state = DialogBoxState.Hidden;
                    GameManager.Interface.HideDialogBox();
                }
            }
        }

        //Displays the texts.
        if (state == DialogBoxState.Progressing)
        {
            //Gets the current line.
            int line = (int)progress / 18; //Integer division, resulting in an integer with the line the text progress is currently updating.

            //Moves to the next line when it reached new line
            if (line > currentLine)
            {
                //Gets the box ready to move the lines up.
                if (currentLine > 0 || (currentLine == 0 && lineAmount == 1))
                {
                    // The box pauses before each line after the second. A one-line text pauses
                    // when it reaches its end.
                    state = DialogBoxState.Paused;
                }

                //Switches to a new line.
                currentLine++;
                // Returns before typing, so the new line starts on the next frame.
                return;
            }

            //Makes the progress faster when the player holds down A.
            if (GameManager.Input.GetButtonDown(Button.A))
            {
                progressSpeed = progressSpeedFast;
            }

            //Progresses the text.
            progress += progressSpeed * Time.deltaTime;

            //Gets the letter that has to be displayed (current progress - 18 times the line number). This determines the text progress per line.
            int letter = Mathf.Min((int)progress - (line * 18), 17);

            //Loops through the letters up to the current one.
            for (int i = 0; i <= letter; i++)
            {
                //Displays a letter.
                lines[line].letters[i].enabled = true;
            }

            //Skips empty letter slots.
            if(lines[line].letters[letter].sprite == null)
            {
                // Skips empty or space slots so blanks do not slow the typing down.
                progress++;
            }
            else if (lines[line].letters[letter].name == "*")
            {
                //Hides the previous letter, so it doesn't cut off.
                lines[line].letters[letter - 1].enabled = false;

                //Stops the music :/
                GameManager.Audio.StopMusic(0, true);
            }
        }
        //Handles the user input.
        else if (state == DialogBoxState.Paused)
        {
            //Shows the arrow.
            if (currentLine < lineAmount || currentText < texts.Count - 1)
            {
                arrow.enabled = true;
                arrowTimer += Time.deltaTime;

                if (arrowTimer >= 0.26666666666666667f)
                {
                    arrow.transform.Translate(0, arrow.transform.localPosition.y == -33 ? 1 : -1, 0);
                    arrowTimer -= 0.26666666666666667f;
                }
            }

            //Gets the input.
            if (GameManager.Input.GetButtonDown(Button.A))
            {
                //Shifts the text upwards and continues printing text.
                progressSpeed = progressSpeedNormal;

                // If there are more lines, scrolls up. If not, moves to the next text or closes
                // the box.
                if (currentLine < lineAmount)
                {
                    //Shifts the lines upward.
                    Invoke("ShiftLines1", 0.1f);

                    //Hides the arrow.
                    state = DialogBoxState.Shifting;
                    arrow.enabled = false;
                    GameManager.Audio.PlaySound("Menu1");
                }
                else
                {
                    //Hides the box if this is the last page of text.
                    if (currentText == texts.Count - 1)
                    {
                        state = DialogBoxState.Hidden;
                        GameManager.Interface.HideDialogBox();

                        if(!muteCloseSound)
                        {
                            GameManager.Audio.PlaySound("Menu4");
                        }
                        else
                        {
                            // Muting lasts for one close only.
                            muteCloseSound = false;
                        }
                    }
                    else //Else, go to next text.
                    {
                        // Hidden stops the input until StartProgress, which SetLines sets to run.
                        state = DialogBoxState.Hidden;
                        arrow.enabled = false;
                        currentText++;
                        SetLines();
                        GameManager.Audio.PlaySound("Menu1");
                    }
                }
            }
        }
    }

    //Initiates a DialogBox with specified contents.
    public void Show(string[] ids, bool specific)
    {
        currentText = 0;
        texts.Clear();

        // With specific set, each id gets "-" and the player's shape added to it. Every id must
        // exist in dialogTexts.
        string s = specific ? "-" + GameManager.General.player.shape.ToString() : "";

        for (int t = 0; t < ids.Length; t++)
        {
            texts.Add(GameManager.General.dialogTexts[ids[t] + s]);
        }

        arrow.enabled = false;
        progressSpeed = progressSpeedNormal;

        SetLines();
    }

    //Prepares the data that will be displayed in the Dialog Box.
    private void SetLines()
    {
        //Resets displaying progress for the current text.
        progress = 0;
        currentLine = 0;

        //Resets the lines container.
        linesContainer.transform.localPosition = Vector3.zero;

        //Sets the lineAmount.
        lineAmount = texts[currentText].lines.Length;

        //Shows only the current talker's name.
        foreach (GameObject g in names)
        {
            // The names list is matched to the talker by its object name, such as NameYou.
            if (g.name == "Name" + texts[currentText].talker)
            {
                g.SetActive(true);
            }
            else
            {
                g.SetActive(false);
            }
        }

        //Loops through all the lines in the box.
        for (int l = 0; l < lines.Length; l++)
        {
            //Sets the line active again.
            lines[l].gameObject.SetActive(true);

            //Clears previously shown sprites.
            for (int s = 0; s < lines[l].letters.Length; s++)
            {
                lines[l].letters[s].sprite = null;
                lines[l].letters[s].name = "none";
            }
        }

        //Loads the entire text into the Dialog Box.
        for (int l = 0; l < lines.Length; l++)
        {
            //Sets the line active again.
            lines[l].gameObject.SetActive(true);

            //Every line starts with black.
            Color currentlineColor = Color.black;

            //Counts how many tabs occurred in the line.
            int tabsFound = 0;

            // Reads up to 20 characters. Each '@' tag switches the colour and takes no slot, so at
            // most 18 characters can show.
            for (int i = 0; i < 20; i++)
            {
                //Checks if there's any line at all in the text.
                if (lineAmount >= l + 1)
                {
                    //Checks if the letter in the text is also there.
                    if (texts[currentText].lines[l].Length - 1 >= i)
                    {
                        //Get the letter to display
                        char letter = texts[currentText].lines[l][i];

                        //Detects a color tag.
                        if (letter == '@')
                        {
                            //Switch the local color with the color tag.
                            currentlineColor = currentlineColor == Color.black ? new Color(0.75f, 0.75f, 0.75f) : Color.black;
                            tabsFound++;
                        }
                        else if (letter == ' ') //It's a space, don't display it!
                        {

                        }
                        else
                        {
                            int toShow = texts[currentText].lines[l][i]; //Gets the letter
                            // Font frame 0 is '!', the first printable ASCII character after
                            // space, which is 33.
                            toShow -= 33; //Converts it to a sprite index (subtract 33).
                            lines[l].letters[i - tabsFound].name = texts[currentText].lines[l][i].ToString();
                            lines[l].letters[i - tabsFound].sprite = font.GetSprite(toShow); //Gets the sprite from the font and puts it into a box.
                            lines[l].letters[i - tabsFound].color = currentlineColor; //Sets the color.
                            // Letters stay hidden until Update reaches them.
                            lines[l].letters[i - tabsFound].enabled = false; //Letter is invisible.
                        }
                    }
                }
            }
        }

        //Waits a short time before starting the animation.
        Invoke("StartProgress", 0.2f);
    }

    //Starts the progressing of the dialog box text.
    private void StartProgress()
    {
        state = DialogBoxState.Progressing;
    }

    //First step of shifting the lines of text upwards.
    private void ShiftLines1()
    {
        //Hides the line that scrolled off the box.
        lines[currentLine - 2].gameObject.SetActive(false);

        //Shifts the line container.
        linesContainer.transform.Translate(Vector3.up * 8);

        //Waits a bit, then goes to next step.
        Invoke("ShiftLines2", 0.1f);
    }

    //Second step of shifting the lines of text upwards.
    private void ShiftLines2()
    {
        //Shifts the line container to its final position.
        linesContainer.transform.Translate(Vector3.up * 8);

        //Waits a bit, then goes to last step.
        Invoke("StartProgress", 0.1f);
    }
}
