/// <summary>
/// Vertical text alignment within its area: top, middle or bottom.
/// </summary>
public enum UITextVerticalAlignMode
{
	Top,
	Middle,
	Bottom
}
