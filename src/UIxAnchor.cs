/// <summary>
/// Horizontal anchor side for positioning: left, right or center.
/// </summary>
public enum UIxAnchor
{
	Left,
	Right,
	Center
}
