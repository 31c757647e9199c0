/// <summary>
/// Names the element properties that a UI animation can change.
/// </summary>
public enum UIAnimationProperty
{
	Position,
	Scale,
	EulerAngles,
	Alpha,
	Color
}
