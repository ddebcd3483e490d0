/*
 * Bomb cluster that detonates when any enemy of its command comes within detectRadius, spawning a
 * pooled explosion at each child bomb's recorded position and then hiding itself. UpdateEvent runs
 * every update through EventManager. After detonation it re-arms only once it is more than 25
 * units from the camera, behind it, and activationTime seconds have passed. UpdateVisible runs as
 * a portioned controller action and shows the object only while armed and within 150 units of the
 * camera.
 */
using UnityEngine;
public class Bombs : MonoBehaviour
{
	public float detectRadius = 5.0f;
	public float activationTime = 15.0f;
	const float activatedDistance = 25.0f;
	const float visibleDistance = 150.0f;
	
	public Explosion explosion;
	public Command command;
	public Transform[] bombsInstances;
	
	GameObject _gameObject;
	Transform _transform;
	Vector3 _position;
	Vector3[] bombsPositions;
	float deathTime;
	UnitsCollection enemies;
	int lastUnitIndex;
	static Vector3 dir;
	static float r, dot;
	bool activated = true;
	
	void Awake()
	{
		EventManager.RegisterAction(UpdateEvent, GameActionType.Update);
		EventManager.RegisterAction(UpdateVisible, GameActionType.UpdateController);
		
		_gameObject = gameObject;
		_transform = transform;
		
		_transform.rotation = Random.rotation;
		_position = _transform.position;
		
		// Child positions are captured once here, and the explosions use these stored values
		// rather than the live transforms.
		bombsPositions = new Vector3[bombsInstances.Length];
		for(int i = 0 ; i < bombsPositions.Length ; i++)
			bombsPositions[i] = bombsInstances[i].position;
	}

	void UpdateEvent()
	{
		if(activated)
		{
			enemies = Unit.GetEnemies(command);
			if(Unit.ActivatedBomb(_position, detectRadius, enemies, ref lastUnitIndex))
			{
				for (int i = 0; i < bombsPositions.Length; i++)
				{
					CacheManager.Create(explosion, bombsPositions[i], Random.rotation, null);
					deathTime = Time.realtimeSinceStartup;
					_gameObject.SetActive(false);
					activated = false;
				}
			}
		}
		else
		{
			dir = _position - CameraControl._transform.position;
			r = dir.magnitude;
			dot = Vector3.Dot(dir.normalized, CameraControl._transform.forward);
			if(r > activatedDistance && dot < 0 && (Time.realtimeSinceStartup - deathTime) > activationTime)
			{
				_gameObject.SetActive(true);
				activated = true;
			}
		}
	}
		
	void UpdateVisible()
	{
		r = Vector3.Distance(_position, CameraControl._position);
		_gameObject.SetActive(r < visibleDistance && activated);
	}
}
