// Stand-in for UIToolkit's UIText: a bitmap font (futura-14, -19, -25, -32: the number is its size) that
// makes text instances on its toolkit. Art is missing, so every glyph is a placeholder 0.55 of the
// size wide and lines are 1.2 of the size apart. The wrap settings are the font's, used whenever an
// instance's text is set; lineWrapWidth is in points.
using UnityEngine;

public class UIText
{
	internal UIToolkit manager;
	internal float size;
	public float lineWrapWidth;
	public UITextLineWrapMode wrapMode;
	public UITextAlignMode alignMode;
	public UITextVerticalAlignMode verticalAlignMode;

	public UIText(UIToolkit manager, string fontName, string textureFilename)
	{
		this.manager = manager;
		size = int.Parse(fontName.Substring(fontName.LastIndexOf('-') + 1));
	}

	public UITextInstance addTextInstance(string text, float xPos = 0, float yPos = 0, float scale = 1, int depth = 1)
	{
		return addTextInstance(text, xPos, yPos, scale, depth, Color.white);
	}

	public UITextInstance addTextInstance(string text, float xPos, float yPos, float scale, int depth, Color color)
	{
		return addTextInstance(text, xPos, yPos, scale, depth, color, alignMode, verticalAlignMode);
	}

	public UITextInstance addTextInstance(string text, float xPos, float yPos, float scale, int depth, Color color, UITextAlignMode alignMode, UITextVerticalAlignMode verticalAlignMode)
	{
		return new UITextInstance(this, text, xPos, yPos, scale, depth, color, alignMode);
	}
}
