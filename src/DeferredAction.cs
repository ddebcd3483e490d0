/// <summary>
/// Pairs an action with the absolute EventManager game time at which it runs.
/// </summary>
public class DeferredAction
{
	public float time;
	public System.Action action;
	
	public DeferredAction(System.Action _action, float _time)
	{
		time = _time;
		action = _action;
	}
}
