using UnityEngine;

/// <summary>
/// Starts a new game with fresh texts, events and codes, and goes on to the Level once the scene
/// has faded in.
/// </summary>
public class IntroScreen : MonoBehaviour
{
	private void Start()
	{
		GameManager.General.InitData();
	}

	private void Update()
	{
		if (GameManager.Scene.state == SceneState.Idling)
			GameManager.Scene.SwitchScene("Level", FadeColor.Black, 1);
	}
}
