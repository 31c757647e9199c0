// Stand-in for the GoogleMobileAd ads plug-in (interstitials). Shows nothing; nothing loads.
public static class GoogleMobileAd
{
	public static void init(string activityName, string publisherId, string budgetId, string bannerId)
	{
	}

	public static bool loadInterstitialAd()
	{
		return false;
	}

	public static bool showInterstitialAd()
	{
		return false;
	}

	public static bool loadingFinished()
	{
		return false;
	}
}
