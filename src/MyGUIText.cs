using UnityEngine;

/// <summary>
/// A line of HUD text in a monospaced font, placed like MyGUITexture: the rect's bottom left and its
/// height in pixels.
/// </summary>
public class MyGUIText
{
	/// <summary>A character's advance as a share of the text height.</summary>
	const float charWidth = 0.6f;
	GameObject _gameObject;
	Transform _transform;
	TextMesh textMesh;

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

	public string text
	{
		get
		{
			return textMesh.text;
		}
		set
		{
			textMesh.text = value;
		}
	}

	public MyGUIText(Material material, Rect rect, string _text, Color color, int layer)
	{
		_gameObject = new GameObject("MyGUIText");
		_gameObject.layer = MyGUITexture.HUDLayer;
		_transform = _gameObject.transform;
		_transform.position = new Vector3(0, 0, -layer);
		textMesh = _gameObject.AddComponent<TextMesh>();
		textMesh.text = _text;
		textMesh.color = color;
		_gameObject.AddComponent<MeshRenderer>().material = material;
		SetRect(rect);
	}

	public void SetRect(Rect rect)
	{
		_transform.position = new Vector3(rect.x, rect.y, _transform.position.z);
		textMesh.characterSize = rect.height;
	}

	public static float CalcTextWidth(float height, string text)
	{
		return height * charWidth * text.Length;
	}
}
