using System.Collections.Generic;

/// <summary>
/// A scripted event: the actions that EventController runs in order.
/// </summary>
public class MyEvent
{
	public List<MyEventAction> actions = new List<MyEventAction>();
}
