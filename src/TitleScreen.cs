using UnityEngine;

/// <summary>
/// Opens the main menu when Start is pressed, once the scene has faded in.
/// </summary>
public class TitleScreen : MonoBehaviour
{
	private void Update()
	{
		if (GameManager.Scene.state == SceneState.Idling && GameManager.General.state != GameState.PregameMenu && GameManager.Input.GetButtonDown(Button.Start))
		{
			GameManager.General.state = GameState.PregameMenu;
			GameManager.Interface.menu.Show(MenuState.Main);
			// The main menu's items stop this music.
			GameManager.Audio.PlayMusic(0, "Menu");
		}
	}
}
