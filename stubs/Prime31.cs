// Stand-in for Prime31's Google Play billing plug-in (GoogleIAB, GoogleIABManager,
// GooglePurchase, GoogleSkuInfo). Billing is supported, the inventory holds no purchase and
// a purchase does not go through: only a test's own call to Prime31.Billing.Approve makes one succeed.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public static class Billing
	{
		static readonly HashSet<string> approved = new HashSet<string>();
		public static readonly List<string> asked = new List<string>();
		public static void Approve(string sku) => approved.Add(sku);
		internal static bool Take(string sku) => approved.Remove(sku);
		public static void Reset()
		{
			approved.Clear();
			asked.Clear();
			GoogleIABManager.billingSupportedEvent = null;
			GoogleIABManager.queryInventorySucceededEvent = null;
			GoogleIABManager.purchaseSucceededEvent = null;
			GoogleIABManager.purchaseFailedEvent = null;
			GoogleIABManager.consumePurchaseSucceededEvent = null;
		}
	}
}

public class GooglePurchase
{
	public enum GooglePurchaseState { Purchased, Canceled, Refunded }
	public string productId;
	public GooglePurchaseState purchaseState;
}

public class GoogleSkuInfo
{
	public string productId;
}

public static class GoogleIABManager
{
	public static Action billingSupportedEvent;
	public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static Action<GooglePurchase> purchaseSucceededEvent;
	public static Action<string> purchaseFailedEvent;
	public static Action<GooglePurchase> consumePurchaseSucceededEvent;
}

public static class GoogleIAB
{
	/// <summary>
	/// Unlike Prime31, which reports support only once Google Play answers, this ignores the key
	/// and raises billingSupportedEvent at once.
	/// </summary>
	public static void init(string publicKey) => GoogleIABManager.billingSupportedEvent?.Invoke();

	public static void queryInventory(string[] skus)
	{
		var infos = new List<GoogleSkuInfo>();
		foreach (string sku in skus) infos.Add(new GoogleSkuInfo { productId = sku });
		GoogleIABManager.queryInventorySucceededEvent?.Invoke(new List<GooglePurchase>(), infos);
	}

	public static void purchaseProduct(string sku)
	{
		Prime31.Billing.asked.Add(sku);
		if (Prime31.Billing.Take(sku))
			GoogleIABManager.purchaseSucceededEvent?.Invoke(new GooglePurchase { productId = sku, purchaseState = GooglePurchase.GooglePurchaseState.Purchased });
		else GoogleIABManager.purchaseFailedEvent?.Invoke("unpaid");
	}

	/// <summary>
	/// Consuming always succeeds here, even for an unbought sku; in Prime31 that fails.
	/// </summary>
	public static void consumeProduct(string sku) =>
		GoogleIABManager.consumePurchaseSucceededEvent?.Invoke(new GooglePurchase { productId = sku, purchaseState = GooglePurchase.GooglePurchaseState.Purchased });
}
