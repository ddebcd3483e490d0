/*
 * Builds a two-layer screen indicator in a chosen screen corner: a background square with a
 * smaller alarm square inset inside it. Init creates both textures, so it must run before visible
 * or SetAlarm is used.
 */
using UnityEngine;
 
public class Alarm : ScriptableObject
{
	public Material alarmMaterial;
	public Material backgroundMaterial;
	public Align align;
	private MyGUITexture alarm, background;
	private Vector2 origin;
	public Vector2 offset = new Vector2(10, 10);
	public Vector2 size = new Vector2(24, 24);
	public float dh = 4;
	public float dv = 4;
	public Rect alarmUV = new Rect(0, 0, 1, 1);
	public Rect backgroundUV = new Rect(0, 0, 1, 1);
	private Rect backgroundRect, alarmRect;
    
	public bool visible
	{
		get
		{
			return alarm.visible;
		}
		set
		{
			alarm.visible = value;
			background.visible = value;
		}
	}
	
	public void Init()
	{
		// origin is the box's top-left corner in y-up screen pixels, so for the bottom corners it
		// sits size.y above offset.y.
		switch (align)
		{			
			case Align.TopLeft:
				origin = new Vector2(offset.x, Screen.height - offset.y);
			break;
			
			case Align.TopRight:
				origin = new Vector2(Screen.width - size.x - offset.x, Screen.height - offset.y);
			break;
			
			case Align.DownLeft:
				origin = new Vector2(offset.x, offset.y + size.y);
			break;
			
			case Align.DownRight:
				origin = new Vector2(Screen.width - size.x - offset.x, offset.y + size.y);
			break;
		}
		backgroundRect = new Rect(origin.x, origin.y - size.y, size.x, size.y);
        // The alarm is inset by dh on the left and right and by dv on the top and bottom. With
        // size 24 and dh and dv of 4, that gives a 16 by 16 square at +4,+4.
        alarmRect = new Rect(origin.x + dh, origin.y - size.y + dv, size.x - 2 * dh, size.y - 2 * dv);
		
        background = new MyGUITexture(backgroundMaterial, backgroundRect, backgroundUV, 0);
        alarm = new MyGUITexture(alarmMaterial, alarmRect, alarmUV, 0);
	}
	
	/// <summary>
	/// Toggles only the alarm layer; the background keeps its own visibility.
	/// </summary>
	public void SetAlarm(bool state)
	{
		alarm.visible = state;
	}
}
