/// <summary>
/// Full-screen, top-left-anchored absolute container that keeps the text instances added through
/// its own addChild overload in textChildren, so that hiding the layer and laying it out also reach
/// those texts; onEnter and onExit are empty hooks for subclasses.
/// </summary>
public class LayerBase : UIAbstractContainer{
	public delegate void OnClickAction();
	public delegate void OnClickActionWithTag(int tag);
	
	public int tag{get;set;}
	
	public System.Collections.Generic.List<UITextInstance> textChildren = new System.Collections.Generic.List<UITextInstance>();
	
	public LayerBase():base(UILayoutType.AbsoluteLayout)
	{
		_width = UnityEngine.Screen.width;
		_height = UnityEngine.Screen.height;
		
		UIAnchorInfo anchor = anchorInfo;
		anchor.OriginUIyAnchor = UIyAnchor.Top;
		anchor.OriginUIxAnchor = UIxAnchor.Left;
		
		anchor.UIyAnchor = UIyAnchor.Top;
		anchor.UIxAnchor = UIxAnchor.Left;
	}
	
	public override bool hidden {
		get {
			return base.hidden;
		}
		set {
			// Text children are hidden or shown before the base container changes its own state.
			foreach(UITextInstance i in textChildren)
				i.hidden = value;
			
			base.hidden = value;
		}
	}
	
	public virtual void onEnter(){}
	public virtual void onExit(){}
	
	protected override void layoutChildren()
	{
		// Text positions are refreshed before the base container lays out its children.
		foreach(UITextInstance t in textChildren)
		{
			t.refreshPosition();
		}
		base.layoutChildren();
	}
	
	public void addChild(params UITextInstance[] children)
	{
		foreach(UITextInstance child in children)
		{
			// The parent is assigned before refreshPosition, so the position is computed relative
			// to this layer; adding the same instance twice stores it twice.
			child.parentUIObject = this;
			textChildren.Add(child);
			child.refreshPosition();
			
		}
	}
}
