/// <summary>
/// The credits and intro screens act only while Idling, never mid-switch.
/// </summary>
public enum SceneState
{
	Idling,
	SwitchingPart,
	SwitchingScene
}
