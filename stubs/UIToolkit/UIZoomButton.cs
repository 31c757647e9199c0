// Stand-in for UIToolkit's UIZoomButton: a button whose origin is its centre (its position names its
// centre). Created at x, y (its top left corner); without a toolkit, on the first live one.
public class UIZoomButton : UIButton
{
	protected UIZoomButton(UIToolkit manager, string filename, int xPos, int yPos, int depth)
		: base(manager, filename, xPos, yPos, depth)
	{
		centerize();
	}

	public static new UIZoomButton create(UIToolkit manager, string filename, string highlightedFilename, int xPos = 0, int yPos = 0, int depth = 1)
	{
		return new UIZoomButton(manager, filename, xPos, yPos, depth);
	}

	public static UIZoomButton create(string filename, string highlightedFilename, int xPos, int yPos, int depth = 1)
	{
		return create(UIToolkit.firstLive, filename, highlightedFilename, xPos, yPos, depth);
	}
}
