/// <summary>
/// Phases of a fade; IdlingIn, value zero, is a field's default.
/// </summary>
public enum FadeState
{
	IdlingIn,
	FadingOut,
	IdlingOut,
	Waiting,
	FadingIn
}
