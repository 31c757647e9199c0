// Stand-in for UIToolkit's UITextInstance: one text of a UIText, placed like a sprite (its position is
// its top left corner); width and height are measured from the text with the font's wrap settings
// (MinimumLength breaks lines at spaces to fit lineWrapWidth). Alignment is kept but not drawn.
using System;
using UnityEngine;

public class UITextInstance : UIObject
{
	UIText font;
	string _text;
	public UITextAlignMode alignMode;

	internal UITextInstance(UIText font, string text, float xPos, float yPos, float scale, int depth, Color color, UITextAlignMode alignMode)
	{
		this.font = font;
		manager = font.manager;
		this.depth = depth;
		this.color = color;
		this.alignMode = alignMode;
		localScale = new Vector3(scale, scale, 1);
		localPosition = new Vector3(xPos, -yPos, 0);
		this.text = text;
		manager.objects.Add(this);
	}

	public string text
	{
		get { return _text; }
		set
		{
			_text = value;
			float charWidth = 0.55f * font.size * UI.scaleFactor;
			float wrapWidth = font.wrapMode == UITextLineWrapMode.None ? 0 : font.lineWrapWidth * UI.scaleFactor;
			int lines = 0, longest = 0;
			foreach (string paragraph in _text.Split('\n'))
			{
				string line = null;
				foreach (string word in paragraph.Split(' '))
				{
					string longer = line == null ? word : line + " " + word;
					if (line != null && wrapWidth > 0 && longer.Length * charWidth > wrapWidth)
					{
						longest = Math.Max(longest, line.Length);
						lines++;
						longer = word;
					}
					line = longer;
				}
				longest = Math.Max(longest, line.Length);
				lines++;
			}
			_width = longest * charWidth;
			_height = lines * 1.2f * font.size * UI.scaleFactor;
		}
	}

	internal override bool visible()
	{
		return _text.Length > 0 && base.visible();
	}
}
