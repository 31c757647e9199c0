using UnityEngine;

public class Ads
{
	private static Ads _instance;
	private ConfigBase config;
	
	public static Ads instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new Ads();
			}
			return _instance;
		}
	}
	
	public bool shouldShowAds
	{
		get
		{
			// Promoted users never see ads; otherwise ads show only when the pro version is off.
			if (config.isPromotedUser)
			{
				return false;
			}
			if (!config.isProVersionEnabled)
			{
				return true;
			}
			return false;
		}
	}
	
	public bool adsShown { get; private set; }
	
	private Ads()
	{
		config = ConfigBase.instance;
	}
	
	public void createBanner()
	{
		if (shouldShowAds)
		{
			adsShown = true;
		}
	}
	
	public void hideBanner(bool hideBanner)
	{
		if (!adsShown)
		{
			return;
		}
		if (!shouldShowAds)
		{
			hideBanner = true;
		}
	}
}
