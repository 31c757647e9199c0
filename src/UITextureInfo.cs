/*
 * Plain value record of a texture region's UV rect, frame, source sizes, and trimmed and rotated
 * flags.
 */
using UnityEngine;

public struct UITextureInfo
{
	public UIUVRect uvRect;
	public Rect frame;
	public Rect spriteSourceSize;
	public Vector2 sourceSize;
	public bool trimmed;
	public bool rotated;
}
