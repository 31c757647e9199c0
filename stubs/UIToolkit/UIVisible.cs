// Part of the UIToolkit stand-in, for the host and tests: one visible sprite, button or text as
// UIToolkit.listVisible() reports it. rect is x, y from the top left with y positive going down,
// width, height, in screen pixels.
using UnityEngine;

public struct UIVisible
{
	public string kind;
	public string name;
	public Rect rect;
}
