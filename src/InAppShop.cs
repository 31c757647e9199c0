/*
 * Wraps the in-app purchase service around the ProductId enum. The start method registers every
 * product's id string and subscribes to purchase completion, buy forwards a product's id string,
 * and ownership checks read the player inventory. On a successful purchase the handler records the
 * product in the inventory, hides the banner ad and reloads the scene if the menu scene is the one
 * loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class InAppShop
{
	public enum ProductId
	{
		UpgradeToPro,
	}

	/// <summary>
	/// Created lazily by the instance getter on first access.
	/// </summary>
	private static InAppShop instance_;
	protected string publicKey = "YOUR_STORE_LICENSE_PUBLIC_KEY";
	
	public bool started { get; private set; }

	public static InAppShop instance 
	{
		get 
		{
			if(instance_ == null)
			{
				instance_ = new InAppShop();
			}
			return instance_;
		}
	}

	public InAppShop()
	{
	}
	
	/// <summary>
	/// Every enum value maps to the same id string, including any value not listed, through the
	/// default case.
	/// </summary>
	public static string toIdString(ProductId product)
	{
		switch(product)
		{
			case ProductId.UpgradeToPro:
			return "pro_upgrade";
			
			default:
			return "pro_upgrade";
		}
	}

	/// <summary>
	/// Scans all enum values for a matching id string; an unknown or null id falls back to
	/// UpgradeToPro.
	/// </summary>
	public static ProductId fromIdString(string productId)
	{
		Array productIds = Enum.GetValues(typeof(ProductId));
		foreach(ProductId id in productIds)
		{
			if(productId == toIdString(id))
			{
				return id;
			}
		}
		
		return ProductId.UpgradeToPro;
	}
	
	/// <summary>
	/// Repeat calls return early, so the purchase handler is subscribed only once.
	/// </summary>
	public void start()
	{
		if(started)
		{
			return;
		}

		Array productIds = Enum.GetValues(typeof(ProductId));
		List<string> iosProductIds = new List<string>();
		foreach(ProductId id in productIds)
		{
			iosProductIds.Add(toIdString(id));
		}

		GGInAppPurchase.instance.onPurchaseComplete += onProductPurchased;

		List<string> consumableList = new List<string>();

		GGInAppPurchase.instance.start(consumableList.ToArray(), iosProductIds.ToArray(), publicKey);

		started = true;
	}
	
	public void buy(ProductId product)
	{
		string productId = toIdString(product);

		UnityEngine.Debug.Log("Buy initiated");

		GGInAppPurchase.instance.buy(productId);
	}
	
	public bool isProBought()
	{
		return isBought(ProductId.UpgradeToPro);
	}

	public bool isBought(ProductId product)
	{
		return PlayerInventory.instance.isInAppOwned(InAppShop.toIdString(product));
	}

	protected void onProductPurchased(GGInAppPurchase.PurchaseResponse response)
	{
		string productId = response.productId;
		bool success = response.success;

		if(!success)
		{
			return;
		}

		UnityEngine.Debug.Log("Product purchased InAppShop "+productId);

		PlayerInventory.instance.buyInApp(productId);
		
		Ads.instance.hideBanner(true);
		
		string loadedLevelName = UnityEngine.Application.loadedLevelName;
		
		if(loadedLevelName == "MenuScene")
		{
			UnityEngine.Application.LoadLevel(loadedLevelName);
		}
	}
}
