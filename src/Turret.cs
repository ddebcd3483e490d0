using UnityEngine;

/// <summary>
/// Turns a static unit toward the target that Unit.GetTarget picks and fires while it is ahead and
/// in range. Unit stops it while the unit is dead.
/// </summary>
public class Turret : MonoBehaviour
{
	public Weapon weapon;
	public float fireDistance = 100;
	public float fireAngle = 10;
	/// <summary>Share of the remaining turn made at each controller update.</summary>
	public float turnRate = 0.5f;

	Unit _unit;
	Transform _transform;
	Unit target;
	bool active = true;
	static Vector3 direction;

	void Awake()
	{
		_unit = GetComponent<Unit>();
		_transform = transform;
	}

	void Start()
	{
		EventManager.RegisterAction(UpdateController, GameActionType.UpdateController);
	}

	public void Activate()
	{
		active = true;
	}

	public void Deactivate()
	{
		active = false;
		if (target != null) DropTarget();
	}

	void UpdateController()
	{
		if (!active) return;
		if (target == null)
		{
			target = _unit.GetTarget();
			if (target == null) return;
			target.enemyCount++;
			target.RegisterAction("Destroy", TargetDestroyed);
		}

		direction = target._transform.position - _transform.position;
		// Out of range the target is let go, and the next update picks again.
		if (direction.magnitude > fireDistance)
		{
			DropTarget();
			return;
		}
		_transform.rotation = Quaternion.Lerp(_transform.rotation, Quaternion.LookRotation(direction), turnRate);

		if (Vector3.Angle(_transform.forward, direction) < fireAngle)
		{
			weapon.AIFire(target._transform);
		}
	}

	void DropTarget()
	{
		target.UnregisterAction("Destroy", TargetDestroyed);
		TargetDestroyed();
	}

	void TargetDestroyed()
	{
		target.enemyCount--;
		target = null;
	}
}
