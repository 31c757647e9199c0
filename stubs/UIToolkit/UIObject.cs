// Stand-in for UIToolkit's UIObject: the base of sprites, buttons, text instances and containers.
// Positions are screen pixels from the top left, y negative going down; a child (parentUIObject)
// keeps its localPosition against its parent, so it moves with it. Anchoring (pixelsFrom*,
// positionFrom*) places the object against anchorInfo.ParentUIObject or the screen, and tweens
// animate localPosition, localScale or the colour's alpha.
using System;
using UnityEngine;

public class UIObject : IPositionable
{
	static int lastOrder;
	internal int order = ++lastOrder;
	internal int depth;
	internal UIToolkit manager;
	protected float _width;
	protected float _height;
	protected bool _hidden;
	Vector3 _localPosition;
	Vector3 _localScale = new Vector3(1, 1, 1);
	Color _color = Color.white;
	UIObject _parent;
	UIAnchorInfo _anchorInfo;

	public UIObject()
	{
		_anchorInfo.UIPrecision = UIPrecision.Pixel;
	}

	public Vector3 localPosition
	{
		get { return _localPosition; }
		set { _localPosition = value; }
	}

	public Vector3 position
	{
		get { return _parent == null ? _localPosition : _parent.position + _localPosition; }
		set { _localPosition = _parent == null ? value : value - _parent.position; }
	}

	public Vector3 localScale
	{
		get { return _localScale; }
		set { _localScale = value; }
	}

	public Vector3 scale
	{
		get { return _localScale; }
		set { _localScale = value; }
	}

	public float width
	{
		get { return _width * _localScale.x; }
	}

	public float height
	{
		get { return _height * _localScale.y; }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public virtual bool hidden
	{
		get { return _hidden; }
		set { _hidden = value; }
	}

	public UIAnchorInfo anchorInfo
	{
		get { return _anchorInfo; }
		set { _anchorInfo = value; }
	}

	/// <summary>
	/// The object stays where it is on screen and from now on moves with the parent, which is also
	/// what its anchoring refers to.
	/// </summary>
	public UIObject parentUIObject
	{
		set
		{
			Vector3 p = position;
			_parent = value;
			_anchorInfo.ParentUIObject = value;
			position = p;
		}
	}

	internal static float fx(UIxAnchor a)
	{
		return a == UIxAnchor.Left ? 0f : a == UIxAnchor.Right ? 1f : 0.5f;
	}

	internal static float fy(UIyAnchor a)
	{
		return a == UIyAnchor.Top ? 0f : a == UIyAnchor.Bottom ? 1f : 0.5f;
	}

	// Left and top edges in screen pixels, y positive going down (a negative size leaves them as the origin's side).
	float left { get { return position.x - fx(_anchorInfo.OriginUIxAnchor) * width; } }
	float top { get { return -position.y - fy(_anchorInfo.OriginUIyAnchor) * height; } }

	internal Rect screenRect()
	{
		float x = left, y = top, w = width, h = height;
		if (w < 0) { x += w; w = -w; }
		if (h < 0) { y += h; h = -h; }
		return new Rect(x, y, w, h);
	}

	/// <summary>
	/// Drawn when neither it nor any of its containers is hidden, it is not transparent and its
	/// toolkit is alive.
	/// </summary>
	internal virtual bool visible()
	{
		for (UIObject o = this; o != null; o = o._parent)
			if (o._hidden)
				return false;
		return _color.a > 0 && manager != null && manager.alive;
	}

	public void refreshPosition()
	{
		UIAnchorInfo a = _anchorInfo;
		UIObject p = a.ParentUIObject;
		float pl = 0, pt = 0, pw = Screen.width, ph = Screen.height;
		if (p != null)
		{
			pl = p.left; pt = p.top; pw = p.width; ph = p.height;
		}
		bool pixels = a.UIPrecision == UIPrecision.Pixel;
		float x = pl + fx(a.ParentUIxAnchor) * pw + a.OffsetX * (pixels ? UI.scaleFactor : pw) + (fx(a.OriginUIxAnchor) - fx(a.UIxAnchor)) * width;
		float y = pt + fy(a.ParentUIyAnchor) * ph + a.OffsetY * (pixels ? UI.scaleFactor : ph) + (fy(a.OriginUIyAnchor) - fy(a.UIyAnchor)) * height;
		position = new Vector3(x, -y, position.z);
	}

	void anchor(UIxAnchor parentX, UIyAnchor parentY, UIxAnchor x, UIyAnchor y, float offsetX, float offsetY, UIPrecision precision)
	{
		_anchorInfo.ParentUIxAnchor = parentX;
		_anchorInfo.ParentUIyAnchor = parentY;
		_anchorInfo.UIxAnchor = x;
		_anchorInfo.UIyAnchor = y;
		_anchorInfo.OffsetX = offsetX;
		_anchorInfo.OffsetY = offsetY;
		_anchorInfo.UIPrecision = precision;
		refreshPosition();
	}

	// Offsets in points; from a right or bottom side they count inwards.
	public void pixelsFromTopLeft(int yPixels, int xPixels, UIyAnchor yAnchor = UIyAnchor.Top, UIxAnchor xAnchor = UIxAnchor.Left)
	{
		anchor(UIxAnchor.Left, UIyAnchor.Top, xAnchor, yAnchor, xPixels, yPixels, UIPrecision.Pixel);
	}

	public void pixelsFromTopRight(int yPixels, int xPixels, UIyAnchor yAnchor = UIyAnchor.Top, UIxAnchor xAnchor = UIxAnchor.Right)
	{
		anchor(UIxAnchor.Right, UIyAnchor.Top, xAnchor, yAnchor, -xPixels, yPixels, UIPrecision.Pixel);
	}

	public void pixelsFromBottomLeft(int yPixels, int xPixels, UIyAnchor yAnchor = UIyAnchor.Bottom, UIxAnchor xAnchor = UIxAnchor.Left)
	{
		anchor(UIxAnchor.Left, UIyAnchor.Bottom, xAnchor, yAnchor, xPixels, -yPixels, UIPrecision.Pixel);
	}

	public void pixelsFromBottomRight(int yPixels, int xPixels, UIyAnchor yAnchor = UIyAnchor.Bottom, UIxAnchor xAnchor = UIxAnchor.Right)
	{
		anchor(UIxAnchor.Right, UIyAnchor.Bottom, xAnchor, yAnchor, -xPixels, -yPixels, UIPrecision.Pixel);
	}

	public void pixelsFromCenter(int yPixels, int xPixels, UIyAnchor yAnchor = UIyAnchor.Center, UIxAnchor xAnchor = UIxAnchor.Center)
	{
		anchor(UIxAnchor.Center, UIyAnchor.Center, xAnchor, yAnchor, xPixels, yPixels, UIPrecision.Pixel);
	}

	// Offsets in fractions of the parent's size.
	public void positionFromTopLeft(float yPercent, float xPercent, UIyAnchor yAnchor = UIyAnchor.Top, UIxAnchor xAnchor = UIxAnchor.Left)
	{
		anchor(UIxAnchor.Left, UIyAnchor.Top, xAnchor, yAnchor, xPercent, yPercent, UIPrecision.Percentage);
	}

	public void positionFromCenter(float yPercent, float xPercent, UIyAnchor yAnchor = UIyAnchor.Center, UIxAnchor xAnchor = UIxAnchor.Center)
	{
		anchor(UIxAnchor.Center, UIyAnchor.Center, xAnchor, yAnchor, xPercent, yPercent, UIPrecision.Percentage);
	}

	public void positionCenter()
	{
		positionFromCenter(0f, 0f);
	}

	public UIAnimation to(float duration, UIAnimationProperty property, Vector3 target, Func<float, float> ease)
	{
		return fromTo(duration, property, property == UIAnimationProperty.Position ? _localPosition : _localScale, target, ease);
	}

	public UIAnimation fromTo(float duration, UIAnimationProperty property, Vector3 start, Vector3 target, Func<float, float> ease)
	{
		return new UIAnimation(this, property, start, target, duration, ease);
	}

	public UIAnimation alphaFromTo(float duration, float start, float target, Func<float, float> ease)
	{
		return fromTo(duration, UIAnimationProperty.Alpha, new Vector3(start, 0, 0), new Vector3(target, 0, 0), ease);
	}

	public UIAnimation scaleFromTo(float duration, Vector3 start, Vector3 target, Func<float, float> ease)
	{
		return fromTo(duration, UIAnimationProperty.Scale, start, target, ease);
	}

	public UIAnimation scaleTo(float duration, Vector3 target, Func<float, float> ease)
	{
		return to(duration, UIAnimationProperty.Scale, target, ease);
	}
}
