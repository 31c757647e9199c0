// Stand-in for the GGInAppPurchase billing plug-in. It answers unpaid at once: buy reports
// success false and restorePurchases finds nothing. Only a test may make it pay (paysForTests).
using System;
using UnityEngine;

public class GGInAppPurchase
{
	public class PurchaseResponse
	{
		public string productId;
		public bool success;
	}

	private static GGInAppPurchase instance_;
	private string[] products = new string[0];

	// Only tests set this; nothing in the game or the host does. While true, buy and restore
	// report the products paid.
	public bool paysForTests;

	public event Action<PurchaseResponse> onPurchaseComplete;

	public static GGInAppPurchase instance
	{
		get
		{
			if(instance_ == null)
			{
				instance_ = new GGInAppPurchase();
			}
			return instance_;
		}
	}

	public void start(string[] consumables, string[] products, string publicKey)
	{
		this.products = products;
	}

	public void buy(string productId)
	{
		Debug.Log("Billing: buy " + productId + (paysForTests ? ", paid" : ", not paid"));
		report(productId, paysForTests);
	}

	public void restorePurchases()
	{
		if(!paysForTests)
		{
			Debug.Log("Billing: no purchases to restore");
			return;
		}
		foreach(string productId in products)
		{
			report(productId, true);
		}
	}

	private void report(string productId, bool success)
	{
		PurchaseResponse response = new PurchaseResponse();
		response.productId = productId;
		response.success = success;
		if(onPurchaseComplete != null)
		{
			onPurchaseComplete(response);
		}
	}
}
