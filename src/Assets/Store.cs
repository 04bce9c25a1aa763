/*
 * Handles in-app purchases through the GoogleIAB plugin for two SKUs, a deluxe unlock and a
 * three-skip pack. The first instance persists across scenes and subscribes to billing events;
 * later copies destroy themselves. When billing support is reported, it queries the inventory,
 * which restores deluxe and consumes any owned skip pack. The give_skips flag, set before each
 * consume, decides whether the consume callback adds skips.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Store : MonoBehaviour {
	
	static Store entity;
	static string[] skus = new string[] { "deluxe", "3skip" };
	bool give_skips;
	
	void Awake () {
		if (entity != null) { Destroy(gameObject); return; }
		entity = this;
		DontDestroyOnLoad(gameObject);
		GoogleIABManager.billingSupportedEvent += QueryInventory;
		GoogleIABManager.queryInventorySucceededEvent += SuccessfulQuery;
		GoogleIABManager.purchaseSucceededEvent += SuccessfulPurchase;
		GoogleIABManager.consumePurchaseSucceededEvent += PurchaseConsumed;
		GoogleIAB.init("YOUR_GOOGLE_PLAY_LICENSE_KEY");
	}
	
	public static void BuyDeluxe () {
		GoogleIAB.purchaseProduct(skus[0]);
	}
	
	public static void BuySkips () {
		GoogleIAB.purchaseProduct(skus[1]);
	}
	
	static void UnlockDeluxe () {
		// Saves the preference and sets Player.deluxe, then leaves the buy scene if it is the one
		// loaded.
		PlayerPrefs.SetInt("DX", 0);
		Player.deluxe = true;
		PlayerPrefs.Save();
		if (Application.loadedLevelName.Contains("BuyDX")) {
			Load.Scene("Home");
		}
	}
	
	void QueryInventory () {
		GoogleIAB.queryInventory(skus);
	}
	
	void SuccessfulQuery (List<GooglePurchase> products, List<GoogleSkuInfo> iskus) {
		foreach (GooglePurchase purchase in products) {
			if (purchase.productId == skus[0] && purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased && !Player.deluxe) {
				UnlockDeluxe();
			} else if (purchase.productId == skus[1] && purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased) {
				// Consumed without granting skips, because PurchaseConsumed checks this flag.
				give_skips = false;
				GoogleIAB.consumeProduct(purchase.productId);
			}
		}
	}
	
	void SuccessfulPurchase (GooglePurchase purchase) {
		if (purchase.productId == skus[0]) {
			UnlockDeluxe();
		} else {
			// Any SKU other than deluxe is treated as the skip pack.
			give_skips = true;
			GoogleIAB.consumeProduct(purchase.productId);
		}
	}
	
	void PurchaseConsumed (GooglePurchase purchase) {
		if (give_skips) {
			// Adds 3 to Player.skips and saves the new total under "SK".
			PlayerPrefs.SetInt("SK", Player.skips = Player.skips + 3);
			PlayerPrefs.Save();
		}
	}
	
	public static bool IsAmazon () {
		return false;
	}
	
	public void LoadMain () {
		Load.Scene("Main");
	}
}
