/*
 * Timed shield whose energy drains over activityTime seconds while it is activated, turning it off
 * at zero. While off, the energy recharges at a third of that rate. Only a sphere parented to the
 * player registers for updates.
 */
using UnityEngine;
public class ForceSphere : MonoBehaviour
{
	GameObject _gameObject;
	bool _activated;
	[HideInInspector]
	public float energy = 1.0f;
	public float activityTime = 10.0f;
	
	public bool activated
	{
		get{return _activated;}
		set{_activated = value; _gameObject.SetActive(_activated);}
	}

	void Start()
	{
		_gameObject = gameObject;
		if(transform.parent == Player._transform) EventManager.RegisterAction(UpdateEvent, GameActionType.Update);
		activated = false;
	}
	
	void UpdateEvent()
	{
		if(_activated)
		{
			energy = Mathf.Max(0, energy - Time.deltaTime / activityTime);
			if(energy == 0)
			{
				activated = false;
			}
		}
		else
		{
			energy = Mathf.Min(1.0f, energy + 0.33f * Time.deltaTime / activityTime);
		}
	}
	
	public void ResetEnergy()
	{
		energy = 1.0f;
	}
}
