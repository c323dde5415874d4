// Stand-in for Prime31 Google Play In-App Billing (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo):
// no store is reached and nothing is paid: a purchase fails through purchaseFailedEvent and the inventory is empty,
// unless a test has set GoogleIAB.TestPurchaseToken, which pays for a purchase; an owned purchase stays in the
// inventory until consumed. The store lists every product the game asks about, with no price of its own.
using System;
using System.Collections.Generic;

public class GooglePurchase
{
	public string productId;
	public string purchaseToken;
}

public class GoogleSkuInfo
{
	public string productId;
	public string price;
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void InventoryQueried(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { queryInventorySucceededEvent?.Invoke(purchases, skus); }
	internal static void Purchased(GooglePurchase p) { purchaseSucceededEvent?.Invoke(p); }
	internal static void PurchaseFailed(string error, int code) { purchaseFailedEvent?.Invoke(error, code); }
	internal static void Consumed(GooglePurchase p) { consumePurchaseSucceededEvent?.Invoke(p); }
	internal static void ConsumeFailed(string error) { consumePurchaseFailedEvent?.Invoke(error); }
}

public static class GoogleIAB
{
	// Test-only: the token a purchase is paid with; null: nothing is paid.
	public static string TestPurchaseToken;

	static readonly List<GooglePurchase> owned = new List<GooglePurchase>();

	public static void init(string publicKey) { }
	public static void enableLogging(bool shouldEnable) { }

	public static void queryInventory(string[] skus)
	{
		GoogleIABManager.InventoryQueried(owned.FindAll(p => Array.IndexOf(skus, p.productId) >= 0),
			new List<GoogleSkuInfo>(Array.ConvertAll(skus, sku => new GoogleSkuInfo { productId = sku, price = string.Empty })));
	}

	public static void purchaseProduct(string sku)
	{
		if (TestPurchaseToken == null)
		{
			GoogleIABManager.PurchaseFailed("User canceled", 1);
			return;
		}
		var purchase = new GooglePurchase { productId = sku, purchaseToken = TestPurchaseToken };
		owned.Add(purchase);
		GoogleIABManager.Purchased(purchase);
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase purchase = owned.Find(p => p.productId == sku);
		if (purchase == null)
		{
			GoogleIABManager.ConsumeFailed("Item not owned");
			return;
		}
		owned.Remove(purchase);
		GoogleIABManager.Consumed(purchase);
	}
}
