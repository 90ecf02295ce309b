/// <summary>
/// One step of a MyEvent: its action type and a string value.
/// </summary>
public class MyEventAction
{
	public MyEventActionType type;
	public string value;

	public MyEventAction(MyEventActionType type, string value)
	{
		this.type = type;
		this.value = value;
	}
}
