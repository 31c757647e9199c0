// Stand-in for the GoogleMobileAd ads plug-in's banner. Shows nothing.
public class GoogleMobileAdBanner
{
	public static GoogleMobileAdBanner CreateWithView(string adUnitId, GADBannerSize size, bool show)
	{
		return new GoogleMobileAdBanner();
	}

	public GoogleMobileAdBanner SetPositionWithinBounds(float x, float y, int width, int height)
	{
		return this;
	}

	public void Show()
	{
	}

	public void Hide()
	{
	}
}
