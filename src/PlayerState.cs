/// <summary>
/// Idling and Moving also name the player's clips, such as "Idling_Up".
/// </summary>
public enum PlayerState
{
	InBed,
	Idling,
	Moving,
	Jumping,
	Translating,
	Translating2
}
