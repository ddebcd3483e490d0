/*
 * Central dispatcher holding nine callback lists indexed by GameActionType, plus a queue of
 * delayed calls timed by its own accumulated game time. InitActions must run before any
 * RegisterAction call. Most lists are called in full each time, but UpdateController actions are
 * spread across frames, with each update running about 3.5% of them in round-robin order.
 * UpdateAllControllers runs every controller action at once.
 */
using System.Collections.Generic;
using UnityEngine;
public static class EventManager
{
	const float callPortion = 0.035f;
	static List<System.Action>[] actions;
	static int[] callIndexes;
	static int actionTypeCount;
	static List<System.Action> _actions;
	static int callCount;
	static int actionsCount;
	static int actionTypeIndex;

	public static void InitActions()
	{
		actionTypeCount = 9;

		actions = new List<System.Action>[actionTypeCount];
		callIndexes = new int[actionTypeCount];

		for(int t = 0 ; t < actionTypeCount ; t++)
		{
			actions[t] = new List<System.Action>(500);
			callIndexes[t] = 0;
		}
		
		EventManager.RegisterAction(Unit.UpdateDeadUnits, GameActionType.Update);
		
		RegisterPrepareActions();
	}

	public static void UpdateAllControllers()
	{
		CallAllActions(GameActionType.PrepareController);
		CallAllActions(GameActionType.UpdateController);
	}

	static void RegisterPrepareActions()
	{
		RegisterAction(Player.UpdatePosition, GameActionType.PrepareController);
		RegisterAction(CameraControl.UpdatePosition, GameActionType.PrepareController);
	}
	
	static float gameTime = 0.0f;
	static List<DeferredAction> deferredActions = new List<DeferredAction>(32);
	static DeferredAction deferredAction;
	
	public static void UpdateDeferredActions()
	{
		gameTime += Time.deltaTime;
		for(int a = 0 ; a < deferredActions.Count ; a++)
		{
			if(gameTime >= deferredActions[a].time)
			{
				deferredAction = deferredActions[a];
				// Removing the entry and stepping back keeps the next entry from being skipped. A
				// call scheduled by a callback with zero delay is appended and runs in this same
				// pass.
				deferredActions.RemoveAt(a);
				a--;
				deferredAction.action();
			}
		}
	}
	
	public static void DeferredCall(System.Action _action, float _time)
	{
		deferredActions.Add(new DeferredAction(_action, gameTime + _time));
	}
	
	public static void ClearDeferredActions()
	{
		deferredActions.Clear();
	}

	public static void RegisterAction(System.Action action, GameActionType actionType)
	{
		actions[(int)actionType].Add(action);
	}
	
	public static void UnregisterAction(System.Action action, GameActionType actionType)
	{
		actions[(int)actionType].Remove(action);
	}
	
	public static void CallFixedUpdateActions()
	{
		CallAllActions(GameActionType.FixedUpdate);
		CallAllActions(GameActionType.DynamicFixedUpdate);
	}

	public static void CallUpdateActions()
	{
		CallAllActions(GameActionType.Update);
		CallAllActions(GameActionType.DynamicUpdate);
		CallAllActions(GameActionType.PrepareController);
		CallPortionActions(GameActionType.UpdateController);
	}
	static int callIndex = 0;
	static void CallPortionActions(GameActionType actionType)
	{
		actionTypeIndex = (int)actionType;
		_actions = actions[actionTypeIndex];
		callIndex = callIndexes[actionTypeIndex];
		
		actionsCount = _actions.Count;
		// The portion is rounded up, so at least one action runs whenever any are registered. For
		// example, 500 actions give 18 per frame, and the cycle through all of them takes 28
		// frames.
		callCount = Mathf.CeilToInt(actionsCount * callPortion);
		
		for(int i = 0 ; i < callCount ; i++)
		{
			// Wrapping before the call keeps the saved index valid if actions were removed since
			// the last frame.
			callIndex %= actionsCount;
			_actions[callIndex]();
			callIndex++;
		}
		callIndexes[actionTypeIndex] = callIndex;
	}
	
	public static void CallAllActions(GameActionType actionType)
	{
		_actions = actions[(int)actionType];
		for(int i = 0 ; i < _actions.Count ; i++) _actions[i]();
	}
}
