/// <summary>
/// Vertical anchor side for positioning: top, bottom or center.
/// </summary>
public enum UIyAnchor
{
	Top,
	Bottom,
	Center
}
