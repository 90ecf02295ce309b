/// <summary>
/// Level's bed region uses NoInteraction so the opening starts without a press.
/// </summary>
public enum InteractionManner
{
	Button,
	NoInteraction
}
