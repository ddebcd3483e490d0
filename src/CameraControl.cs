/*
 * Chase camera for the player ship, updated in LateUpdate while the game is not paused. Its local
 * offset follows the ship's local velocity: sideways and vertical motion push it the opposite way,
 * and forward speed pulls it back exponentially. It rolls with the ship's turn rates and looks at
 * a point 1000 units ahead. The static fields expose the camera to other classes, and
 * UpdatePosition caches its position and forward vector as a prepare-controller action.
 */
using UnityEngine;
public class CameraControl : MonoBehaviour
{
	public Transform target;
	// cached fields
	public static CameraControl _cameraControl;
	public static Transform _transform;
	public static Camera _camera;
	public static GameObject _gameObject;
	
	Rigidbody playerRigidbody;
	
	public float Xoffset = 1.5f;
	public float Yoffset = 0.75f;
	public float minZoffset = 1f;
	public float maxZoffset = 2f;
	
	public float tilt = 20f;
	
	Vector3 startPosition;
	Quaternion startRotation;
	
	float maxVelocity;
	float controllability;
	float e;
	PlayerShipPhysics ship;
	
	Vector3 velocity;
	Vector3 angularVelocity;
	float x, y, z, t, dt;
	Quaternion newRotation;
	
	public static Vector3 _position;
	public static Vector3 _forward;
	
	void Awake()
	{
		_gameObject = gameObject;
		_cameraControl = this;
		_transform = transform;
		_camera = camera;
		startPosition = _transform.localPosition;
		startRotation = _transform.localRotation;
		ship = target.GetComponent<PlayerShipPhysics>();
		maxVelocity = ship.maxVelocity;
		controllability = ship.controllability;
		playerRigidbody = target.rigidbody;
		// e is chosen so that at forward speed maxVelocity the pull-back z reaches exactly
		// -maxZoffset. With the defaults, e^maxVelocity = 2/1 + 1 = 3, so z = -1 * (3 - 1) = -2.
		e = Mathf.Pow(maxZoffset / minZoffset + 1, 1.0f / maxVelocity);
	}
	
	public void ResetPosition()
	{
		transform.localPosition = startPosition;
		_transform.localRotation = startRotation;
	}
	
	void LateUpdate()
	{
		if(!GameManager.pause)
		{
			UpdateCamera();
			StarSystem.UpdatePosition();
		}
	}

	void UpdateCamera()
	{
		dt = Time.deltaTime;
		
		velocity = target.InverseTransformDirection(playerRigidbody.velocity);
		
		x = -Xoffset * velocity.x / maxVelocity;
		y = -Yoffset * velocity.y / maxVelocity;
		z = -minZoffset * (Mathf.Pow(e, velocity.z) - 1);
		
		// Each frame moves dt / 0.125 of the remaining gap, about 13% at 60 fps. Because Lerp
		// clamps its factor, a frame longer than 0.125 s snaps straight to the target.
		_transform.localPosition = Vector3.Lerp(_transform.localPosition, startPosition + new Vector3(x, y, z), dt / 0.125f);
		
		angularVelocity = target.InverseTransformDirection(playerRigidbody.angularVelocity);
		
		t = tilt * (angularVelocity.y - 0.25f * angularVelocity.z) / controllability;
		t -= 0.75f * t * Mathf.Abs(angularVelocity.x) / controllability;
		newRotation = Quaternion.LookRotation((target.TransformPoint(0, 0, 1000) - _transform.position).normalized, Quaternion.AngleAxis(t, target.forward) * target.up);
		_transform.rotation = Quaternion.Lerp(_transform.rotation, newRotation, dt / 0.25f);
	}
	
	public static void UpdatePosition()
	{
		_position = _transform.position;
		_forward = _transform.forward;
	}
}
