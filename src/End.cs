/*
 * On its first Update, asks the scene controller once for a switch to CreditsScreen with a black
 * fade.
 */
using UnityEngine;

public class End : MonoBehaviour
{
    private bool done;

    private void Update()
    {
        if(!done)
        {
            GameManager.Scene.SwitchScene("CreditsScreen", FadeColor.Black, 2);
            done = true;
        }
    }
}
