/// <summary>
/// The order matters: Player plays a shape's clips on the sheet row of its value.
/// </summary>
public enum PlayerShape
{
	Human,
	Cat,
	Mouse,
	Cheese,
	Pizza
}
