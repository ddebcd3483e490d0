/// <summary>
/// Screen corner that a HUD element's offset is measured from.
/// </summary>
public enum Align
{
	TopLeft,
	TopRight,
	DownLeft,
	DownRight
}
