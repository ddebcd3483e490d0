using UnityEngine;

/// <summary>
/// Self-aiming missiles: each one reaches its target after the flight time and explodes there.
/// </summary>
public class RocketLauncher : Weapon
{
	public Explosion explosion;
	public int ammoCount = 5;
	public float rocketSpeed = 50;

	Unit _unit;
	Transform _transform;

	void Start()
	{
		_unit = GetComponent<Unit>();
		_transform = transform;
	}

	public override void PlayerFire(Transform _target)
	{
		if (ammoCount > 0)
		{
			ammoCount--;
			EventManager.DeferredCall(() => BaBah(_target), Vector3.Distance(_transform.position, _target.position) / rocketSpeed);
		}
	}

	void BaBah(Transform _target)
	{
		CacheManager.Create(explosion, _target.position, Random.rotation, _unit);
	}
}
