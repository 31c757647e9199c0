/// <summary>
/// Slider orientation, with horizontal as zero and vertical as one.
/// </summary>
public enum UISliderLayout
{
	Horizontal = 0,
	Vertical = 1
}
