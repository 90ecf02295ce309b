/// <summary>
/// States of the dialog box; Hidden, value zero, is a field's default.
/// </summary>
public enum DialogBoxState
{
	Hidden,
	Progressing,
	Paused,
	Shifting
}
