/// <summary>
/// The names are also the names of InteractionIcon's clips.
/// </summary>
public enum InteractionType
{
	Activate,
	Examine,
	Door,
	Take,
	Talk
}
