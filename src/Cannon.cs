/*
 * Weapon that fires a delayed explosion. Each shot asks the owning unit for a target point through
 * GetVictim and schedules BaBah after bulletLifeTime times the returned delay. BaBah then spawns
 * the pooled explosion, credited to the unit. Player fire uses up ammo and plays the flash and
 * sound, while AI fire never checks or uses ammo.
 */
using UnityEngine;
public class Cannon : Weapon
{
	public Transform startPoint;
	public Explosion explosion;
	public LayerMask raycastMask;
	public Unit _unit;
	[HideInInspector]
	public int ammoCount;

	public float fireDistance = 100.0f;
	public float reloadTime = 0.75f;
	public float bulletLifeTime = 0.175f;
	public int maxAmmoCount = 2;
	
	float explosionRadius;
	AudioSource shotSound;
	Renderer muzzleFlash;
	Vector3 explosionPosition;
	static float explosionDelay;
	float lastUpdate;
	float dt;
	Explosion _explosion;
	
	void Start()
	{
		if(_unit == null) _unit = GetComponent<Unit>();
		explosionRadius = explosion.explosionRadius;
		shotSound = startPoint.audio;
		muzzleFlash = startPoint.renderer;
		ammoCount = maxAmmoCount;
	}
	
	public void ResetAmmo()
	{
		ammoCount = maxAmmoCount;
	}

	public override void PlayerFire()
	{
		dt += Time.deltaTime;
		// The gun is ready when accumulated frame time passes reloadTime, or when the real-time
		// gap since the previous call is longer than reloadTime. So after a pause in calling, the
		// first shot goes out at once.
		if(dt > reloadTime || (Time.realtimeSinceStartup - lastUpdate) > reloadTime)
		{
			if(ammoCount > 0)
			{
				dt = 0.0f;
				
				explosionPosition = _unit.GetVictim(startPoint, fireDistance, explosionRadius, raycastMask, out explosionDelay);
				
				EventManager.DeferredCall(BaBah, bulletLifeTime * explosionDelay);
				muzzleFlash.enabled = true;
				ammoCount--;
				shotSound.Play();
			}
		}
		lastUpdate = Time.realtimeSinceStartup;
	}

	public override void AIFire(Transform _target)
	{
		dt += Time.deltaTime;
		if(dt > reloadTime || (Time.realtimeSinceStartup - lastUpdate) > reloadTime)
		{
			dt = 0.0f;
			
			explosionPosition = _unit.GetVictim(startPoint, fireDistance, explosionRadius, raycastMask, out explosionDelay);
			
			EventManager.DeferredCall(BaBah, bulletLifeTime * explosionDelay);
			
			lastUpdate = Time.realtimeSinceStartup;
		}
	}
	
	void BaBah()
	{
		CacheManager.Create(explosion, explosionPosition, Random.rotation, _unit);
	}
}
