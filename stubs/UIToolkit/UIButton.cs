// Stand-in for UIToolkit's UIButton: a sprite that raises onTouchUpInside when a touch or click that
// began on it (the topmost visible button under it) ends inside it; UIToolkit feeds it the input.
using System;
using UnityEngine;

public class UIButton : UISprite, ITouchable
{
	public event Action<UIButton> onTouchUpInside;

	protected UIButton(UIToolkit manager, string filename, int xPos, int yPos, int depth)
		: base(manager, filename, xPos, yPos, depth)
	{
	}

	public static UIButton create(UIToolkit manager, string filename, string highlightedFilename, int xPos, int yPos, int depth = 1)
	{
		return new UIButton(manager, filename, xPos, yPos, depth);
	}

	public bool highlighted { get; set; }

	public bool allowTouchBeganWhenMovedOver { get; set; }

	public Rect touchFrame
	{
		get { return screenRect(); }
	}

	/// <summary>
	/// point is in screen pixels from the top left, y positive going down.
	/// </summary>
	public bool hitTest(Vector2 point)
	{
		Rect r = touchFrame;
		return point.x >= r.x && point.x <= r.x + r.width && point.y >= r.y && point.y <= r.y + r.height;
	}

	public void onTouchBegan(Touch touch, Vector2 touchPos)
	{
		highlighted = true;
	}

	public void onTouchMoved(Touch touch, Vector2 touchPos)
	{
	}

	public void onTouchEnded(Touch touch, Vector2 touchPos, bool touchWasInsideTouchFrame)
	{
		highlighted = false;
		if (touchWasInsideTouchFrame && onTouchUpInside != null)
			onTouchUpInside(this);
	}
}
