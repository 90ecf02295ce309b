/// <summary>
/// Buttons the input is asked about; CreditsScreen checks Any for a press.
/// </summary>
public enum Button
{
	Up,
	Down,
	Left,
	Right,
	A,
	B,
	Start,
	Any
}
