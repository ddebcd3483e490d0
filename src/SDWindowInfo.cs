using UnityEngine;

/// <summary>
/// A menu window's rect, kept between frames, and the alpha it is drawn with.
/// </summary>
public class SDWindowInfo
{
	public Rect rect;
	public float UIAlpha;
	public float targetAlpha;
	public bool draggable;
	public int titleStyle;

	public SDWindowInfo(Rect _rect, float _UIAlpha, float _targetAlpha, bool _draggable, int _titleStyle)
	{
		rect = _rect;
		UIAlpha = _UIAlpha;
		targetAlpha = _targetAlpha;
		draggable = _draggable;
		titleStyle = _titleStyle;
	}
}
