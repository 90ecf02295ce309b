/// <summary>
/// Colour a scene switch fades through; Describe tells them apart by red.
/// </summary>
public enum FadeColor
{
	Black,
	White
}
