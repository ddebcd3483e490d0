/*
 * Draws one square crosshair centred on the screen, 2 * crosshairRadius pixels across (48 by
 * default). Init creates the texture and must run before visible is used.
 */
using UnityEngine;
 
public class Crosshair : ScriptableObject
{
	public Material crosshairMaterial;
	private MyGUITexture crosshair;
	public float crosshairRadius = 24;
	public Rect uv = new Rect(0, 0, 1, 1);
    
	public bool visible
	{
		get
		{
			return crosshair.visible;
		}
		set
		{
			crosshair.visible = value;
		}
	}
	
	public void Init()
	{
		Rect rect = new Rect(Screen.width / 2 - crosshairRadius, Screen.height / 2 - crosshairRadius, 2 * crosshairRadius, 2 * crosshairRadius);
		crosshair = new MyGUITexture(crosshairMaterial, rect, uv, 0);
	}
}
