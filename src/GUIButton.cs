/*
 * A corner-anchored button drawn as a texture that reports whether a touch point falls inside it.
 * Init computes its corners, so it must run before IsTouch, IsOneTouch, center or visible.
 */
using UnityEngine;

[System.Serializable]
public class GUIButton : ScriptableObject
{	
    public Material material;
	public Align align;
	private Vector2 TLCorner, DRCorner;
	public Vector2 offset = new Vector2(10, 10);
	public Vector2 size = new Vector2(64, 64);
	private Rect rect;
	private MyGUITexture button;
	public Rect uv = new Rect(0, 0, 1, 1);
	
	public bool visible
	{
		get
		{
			return button.visible;
		}
		set
		{
			button.visible = value;
		}
	}
	
	public Vector2 center
	{
		get
		{
			return rect.center;
		}
	}
	
	public void Init()
	{
		// Screen y grows upward, so TLCorner holds the left x and top y, and DRCorner the right x
		// and bottom y. For example, TopLeft with offset 10 on an 800-pixel-high screen spans y
		// 726 to 790.
		switch (align)
		{			
			case Align.TopLeft:
                TLCorner = new Vector2(offset.x, Screen.height - offset.y);
                DRCorner = new Vector2(offset.x + size.x, Screen.height - offset.y - size.y);
			break;
			
			case Align.TopRight:
                TLCorner = new Vector2(Screen.width - size.x - offset.x, Screen.height - offset.y);
                DRCorner = new Vector2(Screen.width - offset.x, Screen.height - offset.y - size.y);
			break;
			
			case Align.DownLeft:
                TLCorner = new Vector2(offset.x, offset.y + size.y);
                DRCorner = new Vector2(offset.x + size.x, offset.y);
			break;
			
			case Align.DownRight:
                TLCorner = new Vector2(Screen.width - size.x - offset.x, offset.y + size.y);
                DRCorner = new Vector2(Screen.width - offset.x, offset.y);
			break;
		}
		// The Rect starts at the left and bottom edges, which matches the corner pair.
		rect = new Rect(TLCorner.x, DRCorner.y, size.x, size.y);
		button = new MyGUITexture(material, rect, uv, 0);
	}
	
	public bool IsTouch(Vector2 tp)
	{
        // The comparisons are strict, so a point exactly on an edge does not count as a touch.
        return (tp.x > TLCorner.x && tp.x < DRCorner.x && tp.y < TLCorner.y && tp.y > DRCorner.y);
	}

    private const float touchInterval = 1;
    private float lastTouchTime;
    /// <summary>
    /// Uses the same bounds test but accepts at most one touch per second of real time per button,
    /// so a held finger registers again only after each second passes.
    /// </summary>
    public bool IsOneTouch(Vector2 tp)
    {
        if (tp.x > TLCorner.x && tp.x < DRCorner.x && tp.y < TLCorner.y && tp.y > DRCorner.y && 
            Time.realtimeSinceStartup - lastTouchTime > touchInterval)
        {
            lastTouchTime = Time.realtimeSinceStartup;
            return (true);
        }
        else
        {
            return (false);
        }
    }
}
