/// <summary>
/// States of a music source; Stopped, value zero, is a field's default.
/// </summary>
public enum MusicSourceState
{
	Stopped,
	Playing,
	Pausing,
	Paused,
	Resuming,
	Stopping
}
