using UnityEngine;

/// <summary>
/// The menus' drawing helpers, in the current GUI.skin: custom style 0 is text style 1 and custom
/// style 1 is text style 2.
/// </summary>
public static class SpaceDGUI
{
	public static void DoWindowTitle(SDWindowInfo window, string title)
	{
		GUI.Label(new Rect(0, 30, window.rect.width, 50), title, GUI.skin.label);
	}

	public static bool DoButton(Rect rect, string text)
	{
		return GUI.Button(rect, text, GUI.skin.button);
	}

	public static void DoLabel(Rect rect, string text)
	{
		GUI.Label(rect, text, GUI.skin.label);
	}

	public static void DoTextStyle1(Rect rect, string text)
	{
		GUI.Label(rect, text, GUI.skin.customStyles[0]);
	}

	public static void DoTextStyle2(Rect rect, string text)
	{
		GUI.Label(rect, text, GUI.skin.customStyles[1]);
	}

	public static void DoImage(Vector2 position, Texture2D image)
	{
		GUI.DrawTexture(new Rect(position.x, position.y, image.width, image.height), image);
	}

	public static void DoImage(Rect rect, Texture2D image)
	{
		GUI.DrawTexture(rect, image);
	}
}
