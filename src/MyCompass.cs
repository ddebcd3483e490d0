using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// HUD markers for the units: red for enemies, blue for allies, over the target while it is on
/// screen, else at the screen's edge on the side to turn to.
/// </summary>
public class MyCompass : MonoBehaviour
{
	public class Target
	{
		public Transform transform;
		public MyGUITexture marker;
		public bool visible = true;

		public Target(Transform _transform, MyGUITexture _marker)
		{
			transform = _transform;
			marker = _marker;
		}
	}

	public static MyCompass instance;
	public Material enemyMaterial;
	public Material allyMaterial;
	public float markerSize = 16;
	public float border = 24;
	public Rect uv = new Rect(0, 0, 1, 1);

	static List<Target> targets = new List<Target>(50);
	static bool guiVisible = true;
	static Target target;
	static Vector3 screenPoint;
	static Vector2 center, direction;
	static float scale;

	void Awake()
	{
		instance = this;
	}

	public Target AddTarget(Transform _transform, bool friendly)
	{
		target = new Target(_transform, new MyGUITexture(friendly ? allyMaterial : enemyMaterial, new Rect(0, 0, markerSize, markerSize), uv, 1));
		targets.Add(target);
		return target;
	}

	public static void SetGUIVisible(bool visible)
	{
		guiVisible = visible;
	}

	/// <summary>
	/// Forgets the targets of the scene that is being reloaded.
	/// </summary>
	public static void ReInitCompass()
	{
		targets.Clear();
	}

	void LateUpdate()
	{
		center = new Vector2(Screen.width / 2, Screen.height / 2);
		for (int t = 0; t < targets.Count; t++)
		{
			target = targets[t];
			target.marker.visible = guiVisible && target.visible && target.transform.gameObject.activeInHierarchy;
			if (!target.marker.visible) continue;

			screenPoint = CameraControl._camera.WorldToScreenPoint(target.transform.position);
			direction = new Vector2(screenPoint.x - center.x, screenPoint.y - center.y);
			// Behind the camera the projection is mirrored, so the side to turn to is the other one.
			if (screenPoint.z < 0) direction = Vector2.zero - direction;
			if (direction.x == 0 && direction.y == 0) direction = new Vector2(0, -1);
			scale = Mathf.Min((center.x - border) / Mathf.Abs(direction.x), (center.y - border) / Mathf.Abs(direction.y));
			if (screenPoint.z < 0 || scale < 1) direction = direction * scale;
			target.marker.SetRect(new Rect(center.x + direction.x - markerSize / 2, center.y + direction.y - markerSize / 2, markerSize, markerSize));
		}
	}
}
