// Stand-in for UIToolkit's UISprite: one frame of a toolkit's atlas. Art is missing, so the frame is a
// blank placeholder of the size UIToolkit.textureInfoForFilename gives; width and height are that
// size (or setSize's) times the scale. Its position is its top left corner until centerize().
using UnityEngine;

public class UISprite : UIObject
{
	internal string filename;

	internal UISprite(UIToolkit manager, string filename, int xPos, int yPos, int depth)
	{
		this.manager = manager;
		this.filename = filename;
		this.depth = depth;
		Vector2 size = manager.textureInfoForFilename(filename).sourceSize;
		_width = size.x;
		_height = size.y;
		localPosition = new Vector3(xPos, -yPos, 0);
		manager.objects.Add(this);
	}

	/// <summary>
	/// A negative width mirrors the sprite: it reaches left of its position.
	/// </summary>
	public void setSize(float width, float height)
	{
		_width = width;
		_height = height;
	}

	/// <summary>
	/// Makes the centre the sprite's origin without moving it, so it scales about its centre.
	/// </summary>
	public void centerize()
	{
		UIAnchorInfo a = anchorInfo;
		Vector3 p = position;
		p.x += (0.5f - fx(a.OriginUIxAnchor)) * width;
		p.y -= (0.5f - fy(a.OriginUIyAnchor)) * height;
		a.OriginUIxAnchor = UIxAnchor.Center;
		a.OriginUIyAnchor = UIyAnchor.Center;
		anchorInfo = a;
		position = p;
	}
}
