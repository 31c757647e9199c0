using System.Collections.Generic;

/// <summary>
/// The game's settings. Ids and package names are placeholders. Pro is on only once the Pro
/// upgrade is bought.
/// </summary>
public class ConfigBase
{
	public class PromoListItem
	{
		public string iconName;
		public string packageName;
		public string badgeName;
	}

	private static ConfigBase instance_;

	public static ConfigBase instance
	{
		get
		{
			if(instance_ == null)
			{
				instance_ = new ConfigBase();
			}
			return instance_;
		}
	}

	public string packageName = "com.example.pingpong";
	public string publisherId = "example-publisher-id";
	public string budgetId = "example-budget-id";
	public string admobBanner = "example-banner-unit-id";
	public string iosAppId = "000000000";
	public string rateProvider = "google";
	public string proVersionPackage = "com.example.pingpong.pro";
	public string promotionMessage = "Welcome! Enjoy the game.";
	public bool isPromotedUser = false;
	public bool useGiftiz = false;
	public bool canUseRate = true;
	public bool inAppAvailable = true;
	public bool tournamentsOnlyAvailableInPro = false;
	public bool allDifficultiesInPro = true;
	public bool noWaitingInPro = true;

	// The promos the main menu shows, from the right.
	public List<PromoListItem> promoList = new List<PromoListItem>
	{
		new PromoListItem { iconName = "promo-icon.png", packageName = "com.example.othergame", badgeName = "new-badge.png" },
	};

	public bool isProVersionEnabled
	{
		get { return InAppShop.instance.isProBought(); }
	}
}
