using UnityEngine;

/// <summary>
/// Flies a fighter at the target that Unit.GetTarget picks and fires while it is ahead and in range.
/// </summary>
public class AIFighter : MonoBehaviour
{
	public Weapon weapon;
	public float maxVelocity = 8;
	/// <summary>Top turn rate in radians per second.</summary>
	public float controllability = 1.5f;
	public float fireDistance = 100;
	public float fireAngle = 10;

	Unit _unit;
	Transform _transform;
	Rigidbody _rigidbody;
	Unit target;
	static Vector3 direction;

	void Awake()
	{
		_unit = GetComponent<Unit>();
		_transform = transform;
		_rigidbody = rigidbody;
	}

	void Start()
	{
		EventManager.RegisterAction(UpdateController, GameActionType.UpdateController);
	}

	/// <summary>
	/// Runs on the UpdateController slot, so several frames pass between calls; the rigidbody keeps
	/// turning and flying between them.
	/// </summary>
	void UpdateController()
	{
		if (!enabled || _unit.destroyed) return;
		if (target == null)
		{
			target = _unit.GetTarget();
			if (target == null) return;
			target.enemyCount++;
			target.RegisterAction("Destroy", TargetDestroyed);
		}

		direction = target._transform.position - _transform.position;
		// The turn rate falls with the angle left, so the fighter does not swing past its target.
		_rigidbody.angularVelocity = controllability * Vector3.Cross(_transform.forward, direction.normalized);
		_rigidbody.velocity = maxVelocity * _transform.forward;

		if (direction.magnitude < fireDistance && Vector3.Angle(_transform.forward, direction) < fireAngle)
		{
			weapon.AIFire(target._transform);
		}
	}

	/// <summary>
	/// The target's "Destroy" action; the target clears its actions after calling them.
	/// </summary>
	void TargetDestroyed()
	{
		target.enemyCount--;
		target = null;
	}
}
