/// <summary>
/// Event comes first: it is the state at start-up and after every scene switch.
/// </summary>
public enum GameState
{
	Event,
	Ingame,
	IngameMenu,
	PregameMenu
}
