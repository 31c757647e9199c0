// Stand-in for UIToolkit's UIAnchorInfo: where an object sits against its parent (the screen when
// ParentUIObject is null). The parent's point (ParentUIxAnchor/ParentUIyAnchor) plus the offset
// (points times UI.scaleFactor, or fractions of the parent's size) is where the object's own anchor
// point (UIxAnchor/UIyAnchor) goes; the origin (OriginUIxAnchor/OriginUIyAnchor) is the point of the
// object that its position names. A positive OffsetX goes right, a positive OffsetY goes down.
public struct UIAnchorInfo
{
	public UIObject ParentUIObject;
	public UIxAnchor ParentUIxAnchor;
	public UIyAnchor ParentUIyAnchor;
	public UIxAnchor UIxAnchor;
	public UIyAnchor UIyAnchor;
	public UIxAnchor OriginUIxAnchor;
	public UIyAnchor OriginUIyAnchor;
	public UIPrecision UIPrecision;
	public float OffsetX;
	public float OffsetY;
}
