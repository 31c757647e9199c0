/// <summary>
/// Chooses whether a UI measure is given as a percentage or in pixels.
/// </summary>
public enum UIPrecision
{
	Percentage,
	Pixel
}
