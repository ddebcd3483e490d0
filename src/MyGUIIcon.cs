/*
 * A HUD icon placed from a screen corner: Init turns align, offset and size into a bottom-left
 * origin in pixels and builds the MyGUITexture that visible reads and sets. Init must run first,
 * as icon stays null until then.
 */
using UnityEngine;

[System.Serializable]
public class MyGUIIcon : ScriptableObject
{
	public Material material;
	public Align align;
	public Vector2 offset = new Vector2(10, 10);
	public Vector2 size = new Vector2(32, 32);
	public Rect uv = new Rect(0, 0, 1, 1);
	private Vector2 origin;
	private MyGUITexture icon;

	public bool visible
	{
		get
		{
			return icon.visible;
		}
		set
		{
			icon.visible = value;
		}
	}

	/// <summary>
	/// origin is the bottom left corner, in screen space with y pointing up.
	/// </summary>
	public void Init()
	{
		switch (align)
		{
			case Align.TopLeft:
				// Offset (10, 10) and size (32, 32) on a 1080-high screen give origin (10, 1038).
				origin = new Vector2(offset.x, Screen.height - offset.y - size.y);
			break;

			case Align.TopRight:
				origin = new Vector2(Screen.width - size.x - offset.x, Screen.height - offset.y - size.y);
			break;

			case Align.DownLeft:
				origin = offset;
			break;

			case Align.DownRight:
				origin = new Vector2(Screen.width - size.x - offset.x, offset.y);
			break;
		}
		icon = new MyGUITexture(material, new Rect(origin.x, origin.y, size.x, size.y), uv, 0);
	}
}
