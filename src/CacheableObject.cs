/*
 * Base class for pooled objects. An instance starts inactive. Activate places it, enables it and
 * subscribes its UpdateEvent and FixedUpdateEvent to the dynamic event lists before subclass setup
 * runs in ActivateObject. Deactivate unsubscribes, returns the instance to its CacheManager pool
 * and hides it. Subclasses override the empty hooks.
 */
using UnityEngine;
public class CacheableObject : MonoBehaviour
{
	[HideInInspector]
	public GameObject _gameObject;
	[HideInInspector]
	public Transform _transform;
	[HideInInspector]
	public CacheableObject prefab;
	
	void Awake()
	{
		_gameObject = gameObject;
		// Pooled instances stay hidden until CacheManager activates them.
		_gameObject.SetActive(false);
		_transform = transform;
		AwakeObject();
	}

	public void Activate(Vector3 position, Quaternion rotation, Object option)
	{
		_transform.position = position;
		_transform.rotation = rotation;
		_gameObject.SetActive(true);
		EventManager.RegisterAction(UpdateEvent, GameActionType.DynamicUpdate);
		EventManager.RegisterAction(FixedUpdateEvent, GameActionType.DynamicFixedUpdate);
		ActivateObject(option);
	}

	public void Deactivate()
	{
		EventManager.UnregisterAction(UpdateEvent, GameActionType.DynamicUpdate);
		EventManager.UnregisterAction(FixedUpdateEvent, GameActionType.DynamicFixedUpdate);
		CacheManager.ReportThatFree(this);
		_gameObject.SetActive(false);
		DeactivateObject();
	}

	public virtual void AwakeObject()
	{
	}

	public virtual void ActivateObject(Object option)
	{
	}
	
	public virtual void DeactivateObject()
	{
	}

	public virtual void UpdateEvent()
	{
	}

	public virtual void FixedUpdateEvent()
	{
	}
}
