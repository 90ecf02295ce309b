/*
 * Finds the menu, dialog box and input box under the camera and starts with both boxes hidden.
 * Showing a box activates it and forwards the arguments to it. Hiding a box also clears
 * GameManager.Event.busy.
 */
using UnityEngine;

public class InterfaceController : MonoBehaviour
{
	public Menu menu;
	public DialogBox dialogBox;
	public InputBox inputBox;

	void Start()
	{
		menu = GameManager.General.camera.GetComponentInChildren<Menu>();
		dialogBox = GameManager.General.camera.GetComponentInChildren<DialogBox>();
		dialogBox.gameObject.SetActive(false);
		inputBox = GameManager.General.camera.GetComponentInChildren<InputBox>();
		inputBox.gameObject.SetActive(false);
	}

	public void ShowDialogBox(string ids, bool specific = false)
	{
		// A request made while the dialog box is already open is ignored.
		if (!dialogBox.gameObject.activeSelf)
		{
			dialogBox.gameObject.SetActive(true);
			// Spaces are removed before splitting, so 'A, B' yields the ids 'A' and 'B'.
			string[] idsSplit = ids.Replace(" ", "").Split(',');
			dialogBox.Show(idsSplit, specific);
		}
	}

	public void HideDialogBox()
	{
		dialogBox.gameObject.SetActive(false);
		GameManager.Event.busy = false;
	}

	public void ShowInputBox(int digitAmount, int correctNumber, string eventCorrect, string eventIncorrect, string eventCancel)
	{
		inputBox.gameObject.SetActive(true);
		inputBox.Show(digitAmount, correctNumber, eventCorrect, eventIncorrect, eventCancel);
	}

	public void HideInputBox()
	{
		inputBox.gameObject.SetActive(false);
		GameManager.Event.busy = false;
	}
}
