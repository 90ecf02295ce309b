/*
 * Merges keyboard keys, joystick buttons and analog stick axes into one set of logical buttons,
 * each readable as held, just pressed or just released. Update turns both stick axis pairs into
 * digital directions using a 0.5 threshold, and it derives press and release edges by comparing
 * with the previous frame. The three query methods read those flags alongside Unity's key
 * functions. Face and start buttons use different joystick button numbers when the first connected
 * joystick is named 'usbgamepad'.
 */
using UnityEngine;

public class InputController : MonoBehaviour
{
	/// <summary>
	/// These are the directions currently held on either stick, as left by the last Update.
	/// </summary>
	public bool gamepadUp;
	public bool gamepadDown;
	public bool gamepadLeft;
	public bool gamepadRight;

	/// <summary>
	/// Each is true only in the frame a stick direction crossed the threshold.
	/// </summary>
	public bool gamepadUpDown;
	public bool gamepadDownDown;
	public bool gamepadLeftDown;
	public bool gamepadRightDown;

	/// <summary>
	/// Each is true only in the frame a stick direction fell back under the threshold.
	/// </summary>
	public bool gamepadUpUp;
	public bool gamepadDownUp;
	public bool gamepadLeftUp;
	public bool gamepadRightUp;

	public string joystickName = "";

	void Start()
	{
		// Only the first joystick is checked. Spaces are removed and the name is lowercased, so a
		// device reported as 'USB Gamepad' matches 'usbgamepad'.
		if (Input.GetJoystickNames().Length > 0)
			joystickName = Input.GetJoystickNames()[0].Replace(" ", "").ToLower();
	}

	/// <summary>
	/// Returns true if any binding of the button is held: arrows, W/S/A/D and Z/Q letters for
	/// directions, C or Space for A, X for B, and Return for Start. Any covers A, B and Start only,
	/// so directions never count.
	/// </summary>
	public bool GetButton(Button button)
	{
		if (button == Button.Up)
			return Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.Z) || Input.GetKey(KeyCode.W) || gamepadUp;
		else if (button == Button.Down)
			return Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S) || gamepadDown;
		else if (button == Button.Left)
			return Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.Q) || Input.GetKey(KeyCode.A)|| gamepadLeft;
		else if (button == Button.Right)
			return Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D) || gamepadRight;
		else if (button == Button.A)
			return Input.GetKey(KeyCode.C) || Input.GetKey(KeyCode.Space) ||
				((joystickName == "usbgamepad") ? Input.GetKey(KeyCode.JoystickButton1) : Input.GetKey(KeyCode.JoystickButton0));
		else if (button == Button.B)
			return Input.GetKey(KeyCode.X) ||
				((joystickName == "usbgamepad") ? Input.GetKey(KeyCode.JoystickButton0) : Input.GetKey(KeyCode.JoystickButton1));
		else if (button == Button.Start)
			return Input.GetKey(KeyCode.Return) ||
				((joystickName == "usbgamepad") ? Input.GetKey(KeyCode.JoystickButton9) : Input.GetKey(KeyCode.JoystickButton7));
		else if (button == Button.Any)
			return GetButton(Button.A) ||
				GetButton(Button.B) ||
				GetButton(Button.Start);
		return false;
	}

	/// <summary>
	/// Uses the same bindings as GetButton, but is true only in the frame the key or stick
	/// direction went down.
	/// </summary>
	public bool GetButtonDown(Button button)
	{
		if (button == Button.Up)
			return Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.Z) || Input.GetKeyDown(KeyCode.W) || gamepadUpDown;
		else if (button == Button.Down)
			return Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S) || gamepadDownDown;
		else if (button == Button.Left)
			return Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.Q) || Input.GetKeyDown(KeyCode.A)|| gamepadLeftDown;
		else if (button == Button.Right)
			return Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D) || gamepadRightDown;
		else if (button == Button.A)
			return Input.GetKeyDown(KeyCode.C) || Input.GetKeyDown(KeyCode.Space) ||
				((joystickName == "usbgamepad") ? Input.GetKeyDown(KeyCode.JoystickButton1) : Input.GetKeyDown(KeyCode.JoystickButton0));
		else if (button == Button.B)
			return Input.GetKeyDown(KeyCode.X) ||
				((joystickName == "usbgamepad") ? Input.GetKeyDown(KeyCode.JoystickButton0) : Input.GetKeyDown(KeyCode.JoystickButton1));
		else if (button == Button.Start)
			return Input.GetKeyDown(KeyCode.Return) ||
				((joystickName == "usbgamepad") ? Input.GetKeyDown(KeyCode.JoystickButton9) : Input.GetKeyDown(KeyCode.JoystickButton7));
		else if (button == Button.Any)
			return GetButtonDown(Button.A) ||
				GetButtonDown(Button.B) ||
				GetButtonDown(Button.Start);
		return false;
	}

	/// <summary>
	/// Uses the same bindings as GetButton, but is true only in the frame the key or stick
	/// direction was released.
	/// </summary>
	public bool GetButtonUp(Button button)
	{
		if (button == Button.Up)
			return Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.Z) || Input.GetKeyUp(KeyCode.W) || gamepadUpUp;
		else if (button == Button.Down)
			return Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.S) || gamepadDownUp;
		else if (button == Button.Left)
			return Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.Q) || Input.GetKeyUp(KeyCode.A)|| gamepadLeftUp;
		else if (button == Button.Right)
			return Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.D) || gamepadRightUp;
		else if (button == Button.A)
			return Input.GetKeyUp(KeyCode.C) || Input.GetKeyUp(KeyCode.Space) ||
				((joystickName == "usbgamepad") ? Input.GetKeyUp(KeyCode.JoystickButton1) : Input.GetKeyUp(KeyCode.JoystickButton0));
		else if (button == Button.B)
			return Input.GetKeyUp(KeyCode.X) ||
				((joystickName == "usbgamepad") ? Input.GetKeyUp(KeyCode.JoystickButton0) : Input.GetKeyUp(KeyCode.JoystickButton1));
		else if (button == Button.Start)
			return Input.GetKeyUp(KeyCode.Return) ||
				((joystickName == "usbgamepad") ? Input.GetKeyUp(KeyCode.JoystickButton9) : Input.GetKeyUp(KeyCode.JoystickButton7));
		else if (button == Button.Any)
			return GetButtonUp(Button.A) ||
				GetButtonUp(Button.B) ||
				GetButtonUp(Button.Start);
		return false;
	}

	/// <summary>
	/// A script that reads these flags before this Update runs in the same frame sees the previous
	/// frame's values.
	/// </summary>
	void Update()
	{
		// Compare the previous gamepad status (for the up key, for example) with the current status
		// to get information about the down and up keys.
		gamepadUpDown = (Input.GetAxis("Vertical") > 0.5f || Input.GetAxis("Vertical2") > 0.5f) && !gamepadUp;
		gamepadDownDown = (Input.GetAxis("Vertical") < -0.5f || Input.GetAxis("Vertical2") < -0.5f) && !gamepadDown;
		gamepadLeftDown = (Input.GetAxis("Horizontal") < -0.5f || Input.GetAxis("Horizontal2") < -0.5f) && !gamepadLeft;
		gamepadRightDown = (Input.GetAxis("Horizontal") > 0.5f || Input.GetAxis("Horizontal2") > 0.5f) && !gamepadRight;

		// A release means neither axis is past the threshold now, yet the direction was held last
		// frame.
		gamepadUpUp = !(Input.GetAxis("Vertical") > 0.5f) && !(Input.GetAxis("Vertical2") > 0.5f) && gamepadUp;
		gamepadDownUp = !(Input.GetAxis("Vertical") < -0.5f) && !(Input.GetAxis("Vertical2") < -0.5f) && gamepadDown;
		gamepadLeftUp = !(Input.GetAxis("Horizontal") < -0.5f) && !(Input.GetAxis("Horizontal2") < -0.5f) && gamepadLeft;
		gamepadRightUp = !(Input.GetAxis("Horizontal") > 0.5f) && !(Input.GetAxis("Horizontal2") > 0.5f) && gamepadRight;

		// The following values represent the current status.
		gamepadUp = Input.GetAxis("Vertical") > 0.5f || Input.GetAxis("Vertical2") > 0.5f;
		gamepadDown = Input.GetAxis("Vertical") < -0.5f || Input.GetAxis("Vertical2") < -0.5f;
		gamepadLeft = Input.GetAxis("Horizontal") < -0.5f || Input.GetAxis("Horizontal2") < -0.5f;
		gamepadRight = Input.GetAxis("Horizontal") > 0.5f || Input.GetAxis("Horizontal2") > 0.5f;
	}
}
