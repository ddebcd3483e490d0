using UnityEngine;

/// <summary>
/// A part of a material's texture in a screen rectangle (pixels, origin bottom left): a quad on
/// the HUD layer, which the HUD camera shows one unit to a pixel, so no OnGUI draws it.
/// </summary>
public class MyGUITexture
{
	/// <summary>The engine's UI layer, the one the HUD camera sees.</summary>
	public const int HUDLayer = 5;
	GameObject _gameObject;
	Transform _transform;
	Mesh mesh;
	Vector3[] vertices = new Vector3[4];
	static int[] triangles = new int[] { 0, 2, 1, 2, 3, 1 };

	public bool visible
	{
		get
		{
			return _gameObject.activeSelf;
		}
		set
		{
			_gameObject.SetActive(value);
		}
	}

	/// <summary>
	/// A higher layer is drawn over a lower one.
	/// </summary>
	public MyGUITexture(Material material, Rect screenRect, Rect uv, int layer)
	{
		_gameObject = new GameObject("MyGUITexture");
		_gameObject.layer = HUDLayer;
		_transform = _gameObject.transform;
		_transform.position = new Vector3(0, 0, -layer);
		mesh = new Mesh();
		SetRect(screenRect);
		mesh.uv = new Vector2[] { new Vector2(uv.x, uv.y), new Vector2(uv.xMax, uv.y), new Vector2(uv.x, uv.yMax), new Vector2(uv.xMax, uv.yMax) };
		mesh.triangles = triangles;
		_gameObject.AddComponent<MeshFilter>().mesh = mesh;
		_gameObject.AddComponent<MeshRenderer>().material = material;
	}

	public void SetRect(Rect rect)
	{
		_transform.position = new Vector3(rect.x, rect.y, _transform.position.z);
		vertices[1] = new Vector3(rect.width, 0, 0);
		vertices[2] = new Vector3(0, rect.height, 0);
		vertices[3] = new Vector3(rect.width, rect.height, 0);
		mesh.vertices = vertices;
	}
}
