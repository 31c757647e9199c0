// Stand-in for UIToolkit's UIAbstractContainer: an object of _width x _height holding sprites that move
// with it; hiding or showing it does the same to each of them.
using System.Collections.Generic;

public class UIAbstractContainer : UIObject
{
	protected List<UISprite> _children = new List<UISprite>();
	bool _suspendUpdates;

	public UIAbstractContainer(UILayoutType layoutType)
	{
	}

	public override bool hidden
	{
		get { return base.hidden; }
		set
		{
			base.hidden = value;
			foreach (UISprite child in _children)
				child.hidden = value;
		}
	}

	public void addChild(params UISprite[] children)
	{
		foreach (UISprite child in children)
		{
			child.parentUIObject = this;
			_children.Add(child);
		}
		if (!_suspendUpdates)
			layoutChildren();
	}

	public void beginUpdates()
	{
		_suspendUpdates = true;
	}

	public void endUpdates()
	{
		_suspendUpdates = false;
		layoutChildren();
	}

	/// <summary>
	/// Absolute layout: children stay where they were put.
	/// </summary>
	protected virtual void layoutChildren()
	{
	}
}
