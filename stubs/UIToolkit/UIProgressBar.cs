// Stand-in for UIToolkit's UIProgressBar: a sprite whose width is its frame's width times value (0..1),
// growing from its left edge, or from its right edge when rightToLeft.
using System;
using UnityEngine;

public class UIProgressBar : UISprite
{
	public bool resizeTextureOnChange;
	float fullWidth;
	float _value = 1;

	UIProgressBar(UIToolkit manager, string filename, int xPos, int yPos, int depth)
		: base(manager, filename, xPos, yPos, depth)
	{
		fullWidth = _width;
	}

	public static UIProgressBar create(UIToolkit manager, string filename, int xPos, int yPos, bool rightToLeft, int depth)
	{
		UIProgressBar bar = new UIProgressBar(manager, filename, xPos, yPos, depth);
		if (rightToLeft)
		{
			UIAnchorInfo a = bar.anchorInfo;
			a.OriginUIxAnchor = UIxAnchor.Right;
			bar.anchorInfo = a;
			bar.localPosition = new Vector3(xPos + bar.width, -yPos, 0);
		}
		return bar;
	}

	public float value
	{
		get { return _value; }
		set
		{
			_value = Math.Max(0f, Math.Min(1f, value));
			_width = fullWidth * _value;
		}
	}
}
