/*
 * A text label anchored to a screen corner whose rectangle is sized to the text. Init creates the
 * text object. SetText later updates it only when the string actually changes, then re-measures
 * and repositions it.
 */
using UnityEngine;
 
[System.Serializable]
public class GUILabel : ScriptableObject
{
	public Material material;
	public Color color;
	public Align align;
	public Vector2 offset = new Vector2(10, 10);
	public float height = 32;
	public int layer;
	private string text = "0";
	private Vector2 origin;
	private Rect rect;
	private MyGUIText guiText;
	private static float width;
	
	public bool visible
	{
		get
		{
			return guiText.visible;
		}
		set
		{
			guiText.visible = value;
		}
	}
	
	public void Init(string _text)
	{
		text = _text;
		UpdateRect();
		guiText = new MyGUIText(material, rect, text, color, 0);
	}
	
	public void SetText(string _text)
	{
		if (_text != text)
		{
			text = _text;
			guiText.text = text;
            UpdateRect();
			guiText.SetRect(rect);
		}
	}
	
	public void UpdateRect()
	{
		// The width is measured for the text at this height, so right-aligned labels grow to the
		// left as the text gets longer.
		width = MyGUIText.CalcTextWidth(height, text);
		switch (align)
		{			
			case Align.TopLeft:
				// origin is the bottom-left corner in y-up screen pixels, which is why the top
				// rows also subtract height.
				origin = new Vector2(offset.x, Screen.height - offset.y - height);
			break;
			
			case Align.TopRight:
				origin = new Vector2(Screen.width - width - offset.x, Screen.height - offset.y - height);
			break;
			
			case Align.DownLeft:
				origin = new Vector2(offset.x, offset.y);
			break;
			
			case Align.DownRight:
				origin = new Vector2(Screen.width - width - offset.x, offset.y);
			break;
		}
		rect = new Rect(origin.x, origin.y, width, height);
	}
}
