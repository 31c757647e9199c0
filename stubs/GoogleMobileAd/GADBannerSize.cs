// Stand-in for the GoogleMobileAd ads plug-in's banner sizes.
public enum GADBannerSize
{
	SMART_BANNER,
}
