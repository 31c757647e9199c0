/// <summary>
/// Horizontal text alignment: left, center or right, numbered zero to two.
/// </summary>
public enum UITextAlignMode
{
	Left = 0,
	Center = 1,
	Right = 2
}
