/// <summary>
/// Line-wrapping choices: none, always hyphenate, or minimum length.
/// </summary>
public enum UITextLineWrapMode
{
	None,
	AlwaysHyphenate,
	MinimumLength
}
