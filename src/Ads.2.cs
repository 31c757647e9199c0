using UnityEngine;

enum AdType
{
	AdTypeNone,
	AdTypeInterstitial,
	AdTypeBanner,
}

public partial class Ads : MonoBehaviour 
{
	private GoogleMobileAdBanner testBanner = null;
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
		testBanner = GoogleMobileAdBanner.CreateWithView(adUnitId, GADBannerSize.SMART_BANNER, true);
		Vector2 position = new Vector2(0, 100);
		testBanner = testBanner.SetPositionWithinBounds(position.x, position.y, Screen.width - 8, Screen.height - 8);
		testBanner.Show();
	    #endif
	}
	
	void OnDestroy()
	{
        if(testBanner != null){
			testBanner.Hide();
	    }
	}
	
	void OnApplicationPause(bool paused)
	{
        if(testBanner != null){
			if(paused) testBanner.Hide(); else testBanner.Show();
	}
	}
	
	public void HideLastBanner()
	{
        if(testBanner != null){
			testBanner.Hide();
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
