/*
 * Decides from config flags whether ads apply and tracks whether the banner is up. Promoted users
 * never get ads; other users get them unless the pro version is enabled. createBanner only marks
 * adsShown. hideBanner(true), or any call when ads don't apply, tears the banner down if adsShown
 * is set.
 */
using UnityEngine;

public partial class Ads : MonoBehaviour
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
		if (!shouldShowAds)
		{
			hideBanner = true;
		}
		// Nothing else creates the banner: a call that keeps it (false) creates it where ads show.
		if (!hideBanner)
		{
			createBanner();
			return;
		}
		if (!adsShown)
		{
			return;
		}
		Debug.Log("Hide banner");
		showBanner = false;
		if(banner != null)
		{
			banner.Hide();
			banner = null;   
		}
		adsShown = false;
	}
}
