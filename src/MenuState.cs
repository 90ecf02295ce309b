/// <summary>
/// Main to Quit are the indexes of Menu's submenus.
/// </summary>
public enum MenuState
{
	Main,
	Pause,
	Options,
	Quit,
	None
}
