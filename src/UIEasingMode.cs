/// <summary>
/// Lists the three easing choices: In, Out and InOut.
/// </summary>
public enum UIEasingMode
{
	In,
	Out,
	InOut
}
