using UnityEngine;

/// <summary>
/// Goes back to the title screen on a button press, once the scene has faded in.
/// </summary>
public class CreditsScreen : MonoBehaviour
{
	private void Update()
	{
		if (GameManager.Scene.state == SceneState.Idling && GameManager.Input.GetButtonDown(Button.Any))
			GameManager.Scene.SwitchScene("TitleScreen", FadeColor.Black, 1);
	}
}
