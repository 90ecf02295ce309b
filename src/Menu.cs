/*
 * Runs the main and pause menus as a state machine. Each frame, Update reads GameManager input,
 * acts on the highlighted item of the current submenu, then animates the arrow and wraps the
 * selection. Show makes one submenu visible and refreshes the option labels, and Hide turns
 * everything off. The current MenuState is also the index into submenus. Option changes go through
 * GameManager and are saved to PlayerPrefs.
 */
using UnityEngine;

public class Menu : MonoBehaviour {
	/// <summary>
	/// Indexed by (int)MenuState. Show enables slot i when the state equals (MenuState)i, so the
	/// slot order must follow the enum values.
	/// </summary>
	private Submenu[] submenus;
	private GameObject arrow;
	private Transform arrowGraphics;
	private float arrowTimer;
	
	/// <summary>
	/// Index of the highlighted item in the current submenu; Update wraps it to stay within 0 to
	/// itemAmount - 1.
	/// </summary>
	private int selection;
	
	private MenuState state = MenuState.None;
	/// <summary>
	/// Options value labels in the order fullscreen, screen size, palette, music, sound. The
	/// Options cases use these indices, which differ from the item numbers for the two volumes.
	/// </summary>
	private UILabel[] optionsValueLabels;
	
	private void Start() {
		arrow = transform.Find("Arrow").gameObject;
		arrowGraphics = arrow.transform.Find("Graphics");
		arrow.SetActive(false);
		
		submenus = new Submenu[4];
		submenus[0] = new Submenu(transform.Find("Main").gameObject, new Vector3(44f, -44f), 4, 2);
		submenus[1] = new Submenu(transform.Find("Pause").gameObject, new Vector3(40f, -52f), 3, 2);
		submenus[2] = new Submenu(transform.Find("Options").gameObject, new Vector3(8f, -8f), 6, 3);
		submenus[3] = new Submenu(transform.Find("Quit").gameObject, new Vector3(60f, -80f), 2, 2);
		
		for(int i = 0; i < submenus.Length; i++) {
			submenus[i].gameObject.SetActive(false);
		}
		
		optionsValueLabels = new UILabel[5];
		optionsValueLabels[0] = submenus[2].gameObject.transform.Find("FullscreenValue").GetComponent<UILabel>();
		optionsValueLabels[1] = submenus[2].gameObject.transform.Find("ScreenSizeValue").GetComponent<UILabel>();
		optionsValueLabels[2] = submenus[2].gameObject.transform.Find("ColorPaletteValue").GetComponent<UILabel>();
		optionsValueLabels[3] = submenus[2].gameObject.transform.Find("MusicValue").GetComponent<UILabel>();
		optionsValueLabels[4] = submenus[2].gameObject.transform.Find("SoundValue").GetComponent<UILabel>();
	}
	
	private void Update() {
		// Set when this frame's Start press opened the pause menu, so the Pause case does not also
		// treat that press as closing it.
		bool hasStartedPause = false;
		
		if(GameManager.General.state == GameState.Ingame && GameManager.Input.GetButtonDown(Button.Start)) {
			Show(MenuState.Pause);
			GameManager.General.state = GameState.IngameMenu;
			hasStartedPause = true;
			GameManager.Audio.PlaySound("Menu5");
			GameManager.Audio.StopMusic(0, false);
			GameManager.Audio.PlayMusic(0, "Menu", 0.5f);
		}
		
		if((GameManager.General.state != GameState.IngameMenu && GameManager.General.state != GameState.PregameMenu) || hasStartedPause == true) {
			return;
		}
		
		if(GameManager.Scene.state != SceneState.Idling) {
			return;
		}
		
		switch(state) {
			case MenuState.Main:
				if(GameManager.Input.GetButtonDown(Button.A)) {
					// Main menu items 0 to 3 start the intro, open options, show credits and exit.
					// Every item except options uses a faded scene switch.
					switch(selection) {
						case 0:
							GameManager.Scene.SwitchScene("IntroScreen", FadeColor.Black, 2f);
							GameManager.Audio.PlaySound("Menu5");
							GameManager.Audio.StopMusic(0, true);
							break;
						case 1:
							Show(MenuState.Options);
							GameManager.Audio.PlaySound("Menu3");
							break;
						case 2:
							GameManager.Scene.SwitchScene("CreditsScreen", FadeColor.Black, 2f);
							GameManager.Audio.PlaySound("Menu5");
							GameManager.Audio.StopMusic(0, true);
							break;
						case 3:
							GameManager.Scene.SwitchScene("Exit", FadeColor.Black, 1f);
							GameManager.Audio.PlaySound("Menu6");
							GameManager.Audio.StopMusic(0, true);
							break;
					}
				}
				
				if(GameManager.Input.GetButtonDown(Button.B)) {
					GameManager.Scene.SwitchScene("TitleScreen", FadeColor.Black, 1f);
					GameManager.Audio.PlaySound("Menu6");
					GameManager.Audio.StopMusic(0, true);
				}
				break;
			
			case MenuState.Pause:
				if(GameManager.Input.GetButtonDown(Button.A)) {
					switch(selection) {
						case 0:
							Hide();
							GameManager.General.state = GameState.Ingame;
							GameManager.Audio.PlaySound("Menu6");
							GameManager.Audio.StopMusic(0, false);
							GameManager.Audio.PlayMusic(0, "Part", 0.5f);
							break;
						case 1:
							Show(MenuState.Options);
							GameManager.Audio.PlaySound("Menu3");
							break;
						case 2:
							Show(MenuState.Quit);
							GameManager.Audio.PlaySound("Menu3");
							// Show resets the selection to 0. This line moves the highlight to
							// item 1, which returns to the pause menu, so an immediate A press
							// does not quit.
							selection = 1;
							break;
					}
				}
				
				if(GameManager.Input.GetButtonDown(Button.B) || GameManager.Input.GetButtonDown(Button.Start)) {
					GameManager.Audio.PlaySound("Menu6");
					Hide();
					GameManager.General.state = GameState.Ingame;
					GameManager.Audio.StopMusic(0, false);
					GameManager.Audio.PlayMusic(0, "Part", 0.5f);
				}
				break;
			
			case MenuState.Options:
				if(GameManager.Input.GetButtonDown(Button.B)) {
					GameManager.Audio.PlaySound("Menu4");
					
					// Returns to whichever menu opened options, judged by the game state. It then
					// highlights item 1, the Options entry in both the main and pause menus.
					if(GameManager.General.state == GameState.PregameMenu) {
						Show(MenuState.Main);
					}
					else if(GameManager.General.state == GameState.IngameMenu) {
						Show(MenuState.Pause);
					}
					selection = 1;
				}
				
				bool leftButton = GameManager.Input.GetButtonDown(Button.Left);
				bool rightButton = GameManager.Input.GetButtonDown(Button.Right);
				
				// Left and right edit the highlighted option. Items 0 to 4 are fullscreen, screen
				// size, palette, sound volume and music volume; item 5 goes back.
				switch(selection) {
					case 0:
						if(leftButton || rightButton) {
							GameManager.Rendering.pixelRenderer.FullScreen = !GameManager.Rendering.pixelRenderer.FullScreen;
							GameManager.Audio.PlaySound("Menu2");
						}
						break;
					case 1:
						int currentUpscaleFactor = GameManager.Rendering.pixelRenderer.UpscaleFactor;
						
						if(leftButton) {
							GameManager.Rendering.pixelRenderer.UpscaleFactor--;
						}
						
						if(rightButton) {
							GameManager.Rendering.pixelRenderer.UpscaleFactor++;
						}
						
						// The sound plays only if the factor actually changed, so a press that
						// leaves it where it was stays silent.
						if(GameManager.Rendering.pixelRenderer.UpscaleFactor != currentUpscaleFactor) {
							GameManager.Audio.PlaySound("Menu2");
						}
						break;
					case 2:
						if(leftButton) {
							GameManager.Rendering.CurrentColorPalette--;
						}
						if(rightButton) {
							GameManager.Rendering.CurrentColorPalette++;
						}
						
						if(leftButton || rightButton) {
							// The palette label and saved value are rewritten on every left or
							// right press, whatever the resulting value.
							optionsValueLabels[2].SetText("<" + GameManager.Rendering.CurrentColorPalette + ">");
							PlayerPrefs.SetInt("ColorPalette", GameManager.Rendering.CurrentColorPalette);
							GameManager.Audio.PlaySound("Menu2");
						}
						break;
					case 3:
						float currentSoundVolume = GameManager.Audio.GetSoundVolume();
						
						if(leftButton) {
							GameManager.Audio.SetSoundVolume(GameManager.Audio.GetSoundVolume() - 0.1f);
						}
						
						if(rightButton) {
							GameManager.Audio.SetSoundVolume(GameManager.Audio.GetSoundVolume() + 0.1f);
						}
						
						if(leftButton || rightButton) {
							// Volume is shown and saved in whole tenths. For example, 0.7 becomes
							// 7 and the label "< 7>"; the space keeps one-digit values as wide as
							// 10.
							int soundVolume = Mathf.RoundToInt(GameManager.Audio.GetSoundVolume() * 10f);
							optionsValueLabels[4].SetText("<" + (soundVolume < 10 ? " " : "") + soundVolume + ">");
							PlayerPrefs.SetInt("SoundVolume", soundVolume);
							
							if(GameManager.Audio.GetSoundVolume() != currentSoundVolume) {
								GameManager.Audio.PlaySound("Menu2");
							}
						}
						break;
					case 4:
						float currentMusicVolume = GameManager.Audio.GetMusicVolume();
						
						if(leftButton) {
							GameManager.Audio.SetMusicVolume(GameManager.Audio.GetMusicVolume() - 0.1f);
						}
						
						if(rightButton) {
							GameManager.Audio.SetMusicVolume(GameManager.Audio.GetMusicVolume() + 0.1f);
						}
						
						if(leftButton || rightButton) {
							int musicVolume = Mathf.RoundToInt(GameManager.Audio.GetMusicVolume() * 10f);
							optionsValueLabels[3].SetText("<" + (musicVolume < 10 ? " " : "") + musicVolume + ">");
							PlayerPrefs.SetInt("MusicVolume", musicVolume);
							
							if(GameManager.Audio.GetMusicVolume() != currentMusicVolume) {
								GameManager.Audio.PlaySound("Menu2");
							}
						}
						break;
					case 5:
						if(GameManager.Input.GetButtonDown(Button.A)) {
							if(GameManager.General.state == GameState.PregameMenu) {
								Show(MenuState.Main);
							}
							else if(GameManager.General.state == GameState.IngameMenu) {
								Show(MenuState.Pause);
							}
							selection = 1;
							GameManager.Audio.PlaySound("Menu4");
						}
						break;
				}
				
				// Compares against the last factor recorded in GameManager.Rendering instead of
				// updating inside item 1. Any change to the factor while options are open is
				// therefore labelled and saved.
				if(GameManager.Rendering.pixelRenderer.UpscaleFactor != GameManager.Rendering.oldUpscaleFactor) {
					optionsValueLabels[1].SetText("<" + (GameManager.Rendering.pixelRenderer.UpscaleFactor < 10 ? " " : "") + GameManager.Rendering.pixelRenderer.UpscaleFactor + "x>");
					GameManager.Rendering.oldUpscaleFactor = GameManager.Rendering.pixelRenderer.UpscaleFactor;
					PlayerPrefs.SetInt("UpscaleFactor", GameManager.Rendering.pixelRenderer.UpscaleFactor);			
				}
				
				// Polled from Screen.fullScreen instead of set when item 0 toggles, so the label
				// follows the real screen mode.
				if(Screen.fullScreen != GameManager.Rendering.oldFullScreen) {
					optionsValueLabels[0].SetText((Screen.fullScreen ? "<Yes>" : "< No>"));
					GameManager.Rendering.oldFullScreen = Screen.fullScreen;
				}
				break;
			
			case MenuState.Quit:
				if(GameManager.Input.GetButtonDown(Button.A)) {
					switch(selection) {
						case 0:
							GameManager.Scene.SwitchScene("TitleScreen", FadeColor.Black, 2f);
							GameManager.Audio.PlaySound("Menu6");
							GameManager.Audio.StopMusic(0, true);
							GameManager.General.camera.StopShaking();
							break;
						case 1:
							Show(MenuState.Pause);
							GameManager.Audio.PlaySound("Menu4");
							// Back in the pause menu, the highlight goes to item 2, the entry that
							// opened this prompt.
							selection = 2;
							break;
					}
				}
				
				if(GameManager.Input.GetButtonDown(Button.B)) {
					GameManager.Audio.PlaySound("Menu4");
					Show(MenuState.Pause);
					selection = 2;
				}
				break;
		}
		
		// Also keeps None from being used as a submenus index below.
		if(state == MenuState.None) {
			return;
		}
		
		// Arrow animation
		arrowTimer += Time.deltaTime;
		
		// Every 4/15 s (about 0.27 s), the arrow toggles between its rest position and one unit to
		// the right. Subtracting the period instead of zeroing the timer keeps the leftover time.
		if(arrowTimer >= 4f / 15) {
			arrowGraphics.localPosition = arrowGraphics.localPosition == Vector3.zero ? Vector3.right : Vector3.zero;
			arrowTimer -= 4f / 15;
		}
		
		if(GameManager.Input.GetButtonDown(Button.Up)) {
			selection--;
		}
		
		if(GameManager.Input.GetButtonDown(Button.Down)) {
			selection++;
		}
		
		if(GameManager.Input.GetButtonDown(Button.Up) || GameManager.Input.GetButtonDown(Button.Down)) {
			GameManager.Audio.PlaySound("Menu1");
		}
		
		// The selection moves by at most one per frame and is wrapped once. With 4 items, -1
		// becomes 3 and 4 becomes 0.
		if(selection < 0) {
			selection += submenus[(int)state].itemAmount;
		}
		else if(selection >= submenus[(int)state].itemAmount) {
			selection -= submenus[(int)state].itemAmount;
		}
		
		// Each item sits 8 * labelSpacing units below the previous one. In options, selection 2
		// gives y = -8 - 2 * 8 * 3 = -56.
		arrow.transform.localPosition = new Vector3(submenus[(int)state].arrowPosition.x, submenus[(int)state].arrowPosition.y - selection * 8 * submenus[(int)state].labelSpacing);
	}
	
	/// <summary>
	/// Shows only the given submenu with newSelection highlighted. It also rewrites all five option
	/// labels from the current settings.
	/// </summary>
	public void Show(MenuState newState, int newSelection = 0) {
		selection = newSelection;
		state = newState;
	
		for(int i = 0; i < submenus.Length; i++) {
			if(state == (MenuState)i) {
				submenus[i].gameObject.SetActive(true);
			}
			else {
				submenus[i].gameObject.SetActive(false);
			}
		}
		
		arrow.SetActive(true);
		arrow.transform.localPosition = new Vector3(submenus[(int)state].arrowPosition.x, submenus[(int)state].arrowPosition.y - selection * 8 * submenus[(int)state].labelSpacing);
		
		optionsValueLabels[0].SetText(Screen.fullScreen ? "<Yes>" : "< No>");
		optionsValueLabels[1].SetText("<" + (GameManager.Rendering.pixelRenderer.UpscaleFactor < 10 ? " " : "") + GameManager.Rendering.pixelRenderer.UpscaleFactor + "x>");
		optionsValueLabels[2].SetText("<" + GameManager.Rendering.CurrentColorPalette + ">");
		
		int musicVolume = Mathf.RoundToInt(GameManager.Audio.GetMusicVolume() * 10f);
		optionsValueLabels[3].SetText("<" + (musicVolume < 10 ? " " : "") + musicVolume + ">");
		
		int soundVolume = Mathf.RoundToInt(GameManager.Audio.GetSoundVolume() * 10f);
		optionsValueLabels[4].SetText("<" + (soundVolume < 10 ? " " : "") + soundVolume + ">");
	}
	
	/// <summary>
	/// Update then handles no menu input until Show is called again, because the state is None.
	/// </summary>
	public void Hide() {
		state = MenuState.None;
		
		for(int i = 0; i < submenus.Length; i++) {
			submenus[i].gameObject.SetActive(false);
		}
		
		arrow.SetActive(false);
	}
}
