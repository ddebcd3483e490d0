using UnityEngine;

/// <summary>
/// Flies the player's ship from the controls that Player sets each frame.
/// </summary>
public class PlayerShipPhysics : MonoBehaviour
{
	public float maxVelocity = 10;
	/// <summary>Top turn rate in radians per second.</summary>
	public float controllability = 1.5f;
	public float acceleration = 5;
	public EngineJet[] engineJets;
	/// <summary>Pitch (y) and yaw (x), each from -1 to 1.</summary>
	[HideInInspector]
	public Vector2 steer;
	[HideInInspector]
	public bool thrust;

	Transform _transform;
	Rigidbody _rigidbody;
	float speed;

	void Start()
	{
		_transform = transform;
		_rigidbody = rigidbody;
		EventManager.RegisterAction(FixedUpdateEvent, GameActionType.FixedUpdate);
	}

	void FixedUpdateEvent()
	{
		// A touch above the controller's centre lifts the nose; right of it turns right.
		_rigidbody.angularVelocity = _transform.TransformDirection(new Vector3(-steer.y, steer.x, 0) * controllability);

		// Thrust speeds the ship up to maxVelocity; without it the ship slows to a stop.
		speed = Vector3.Dot(_rigidbody.velocity, _transform.forward);
		if (thrust) speed = Mathf.Min(maxVelocity, speed + acceleration * Time.deltaTime);
		else speed = Mathf.Max(0, speed - acceleration * Time.deltaTime);
		_rigidbody.velocity = speed * _transform.forward;

		if (thrust)
		{
			for (int j = 0; j < engineJets.Length; j++) engineJets[j].Accelerate();
		}
	}
}
