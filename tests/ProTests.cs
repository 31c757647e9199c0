using UnityEngine;
using Xunit;

public class ProTests
{
	static Menu TheMenu()
	{
		return GameObject.Find("Menu").GetComponent<Menu>();
	}

	// The billing stand-in answers unpaid, so Upgrade and Restore leave Pro off;
	// once a test makes it pay, Upgrade (and on another start Restore) turns Pro on, hides the
	// banner and loads the menu again.
	[Fact]
	public void ProOnlyWhenPaidThenNoAdsAndMenuReloads()
	{
		Play.Start();
		Menu menu = TheMenu();
		Play.Do("tap upgrade-pro-button.png", "tap restore-button.png");
		Assert.Contains("pro_upgrade, not paid", Play.Said());
		Assert.False(ConfigBase.instance.isProVersionEnabled);
		Assert.True(Ads.instance.adsShown);
		Assert.Same(menu, TheMenu());

		GGInAppPurchase.instance.paysForTests = true;
		Play.Do("tap upgrade-pro-button.png");
		Assert.True(ConfigBase.instance.isProVersionEnabled);
		Assert.False(Ads.instance.adsShown);
		Assert.NotSame(menu, TheMenu());
		Assert.True(Play.Shows("arcade-button.png"));

		Play.Start();
		GGInAppPurchase.instance.paysForTests = true;
		Play.Do("tap restore-button.png");
		Assert.True(ConfigBase.instance.isProVersionEnabled);
		Assert.False(Ads.instance.adsShown);
	}

	// The banner shows on the menu, hides on the league screen and comes back on leaving
	// it; a promoted user gets none.
	[Fact]
	public void BannerForFreeUsersOnlyAndNotOnLeagueScreen()
	{
		Play.Start();
		Assert.True(Ads.instance.adsShown);
		Play.Do("tap league-button.png", "tap china-flag.png");
		Assert.False(Ads.instance.adsShown);
		Play.Do("key escape");
		Assert.True(Ads.instance.adsShown);

		ConfigBase.instance.isPromotedUser = true;
		Play.Do("tap league-button.png", "key escape");
		Assert.True(Play.Shows("arcade-button.png"));
		Assert.False(Ads.instance.adsShown);
	}
}
