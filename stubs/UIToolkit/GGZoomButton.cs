// Stand-in for GGZoomButton: a zoom button like UIZoomButton (its position names its centre).
public class GGZoomButton : UIZoomButton
{
	GGZoomButton(UIToolkit manager, string filename, int xPos, int yPos, int depth)
		: base(manager, filename, xPos, yPos, depth)
	{
	}

	public static new GGZoomButton create(UIToolkit manager, string filename, string highlightedFilename, int xPos = 0, int yPos = 0, int depth = 1)
	{
		return new GGZoomButton(manager, filename, xPos, yPos, depth);
	}
}
