using UnityEngine;

enum AdType
{
	AdTypeNone,
	AdTypeInterstitial,
	AdTypeBanner,
}

public partial class Ads : MonoBehaviour 
{
	private GoogleMobileAdBanner banner = null;
	private AdType delayedAdType = AdType.AdTypeNone;
	private bool showBanner = false;
	
	void Start () 
    {
		#if UNITY_ANDROID
		DontDestroyOnLoad(this.gameObject);
        string packageName = ConfigBase.instance.packageName;
        GoogleMobileAd.init(packageName + ".ads.MyUnityActivity", ConfigBase.instance.publisherId, ConfigBase.instance.budgetId, ConfigBase.instance.admobBanner);
		GoogleMobileAd.loadInterstitialAd();
        #endif
	}

    private void InitializeBanner()
	{
		#if UNITY_ANDROID
		string adUnitId = ConfigBase.instance.admobBanner;
		banner = GoogleMobileAdBanner.CreateWithView(adUnitId, GADBannerSize.SMART_BANNER, true);
		Vector2 position = new Vector2(0, 100);
		banner = banner.SetPositionWithinBounds(position.x, position.y, Screen.width - 8, Screen.height - 8);
		banner.Show();
	    #endif
	}
	
	void OnDestroy()
	{
        if(banner != null){
			banner.Hide();
	    }
	}
	
	void OnApplicationPause(bool paused)
	{
        if(banner != null){
			if(paused) banner.Hide(); else banner.Show();
	}
	}
	
	public void HideLastBanner()
	{
        if(banner != null){
			banner.Hide();
		}
	}
	
	public bool LoadInterstitialAd()
	{
		return GoogleMobileAd.loadInterstitialAd();
	}
	
	public bool ShowInterstitialAd()
	{
        if(!PlayerSettings.instance.Model.boughtPro)
        {
            return GoogleMobileAd.showInterstitialAd();    
        }
        return false;
	}
	
	public bool LoadingFinished()
	{
		return GoogleMobileAd.loadingFinished();	
	}
	
	public void ShowBanner()
	{
		InitializeBanner();	
	}
}
