using UnityEngine;

/// <summary>
/// The distant star field, kept centred on the camera so it never comes nearer.
/// </summary>
public class StarSystem : MonoBehaviour
{
	static Transform _transform;

	void Awake()
	{
		_transform = transform;
	}

	public static void UpdatePosition()
	{
		_transform.position = CameraControl._transform.position;
	}
}
