/*
 * Base component that keeps named event lists. RegisterAction appends a callback under a string
 * key, creating the list on first use. CallActions invokes that name's callbacks in registration
 * order. Unregistering or calling an unknown name does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
public class ExtendedBehaviour : MonoBehaviour
{
	Dictionary<string, List<System.Action>> actions = new Dictionary<string, List<System.Action>>();
	static List<System.Action> _actions;
	
	public void RegisterAction(string actionName, System.Action action)
	{
		if(!actions.TryGetValue(actionName, out _actions))
		{
			_actions = new List<System.Action>(5);
			actions.Add(actionName, _actions);
		}
		_actions.Add(action);
	}
	
	public void UnregisterAction(string actionName, System.Action action)
	{
		if(!actions.TryGetValue(actionName, out _actions)) return;
		_actions.Remove(action);
	}
	
	protected void CallActions(string actionName)
	{
		List<System.Action> called;
		if(actions.TryGetValue(actionName, out called))
			for(int a = 0 ; a < called.Count ; a++)
				called[a]();
	}
	
	protected void ClearActions()
	{
		actions.Clear();
	}
}
