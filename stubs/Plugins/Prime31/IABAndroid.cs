// Stand-in for Prime31's Google Play billing plug-in (IABAndroid, IABAndroidManager): billing is supported, purchases are not paid.
using IxvaLia;
using UnityEngine;

public static class IABAndroid
{
	// For tests only (nothing in the game or host sets it): the store answers purchases paid.
	public static bool TestAnswersPaid;
	static string publicKey;

	public static void init(string key)
	{
		publicKey = key;
		Engine.Print("Google Play billing: init, billing supported");
		PluginAnswer.Later<IABAndroidManager>(m => m.billingSupported(true));
	}

	public static void purchaseProduct(string productId)
	{
		string error = publicKey == null ? "billing not initialised" : TestAnswersPaid ? null : "not paid";
		Engine.Print("Google Play billing: purchase " + productId + ", " + (error ?? "paid"));
		// The store's purchase dialog answers a second later.
		if (error == null) PluginAnswer.Later<IABAndroidManager>(m => m.purchaseSucceeded(productId), 1f);
		else PluginAnswer.Later<IABAndroidManager>(m => m.purchaseFailed(error), 1f);
	}

	public static void testPurchaseProduct() { purchaseProduct("android.test.purchased"); }
}

// Receives the store's answers: keeps Constants.BillingSupported and hands purchases to MenuGetSP and the upgrade shop.
public class IABAndroidManager : MonoBehaviour
{
	public static MenuGetSP menuInstance;
	public static baseShopMenu shopMenu;

	public void billingSupported(bool supported) { Constants.BillingSupported = supported; }

	public void purchaseSucceeded(string productId)
	{
		if (menuInstance != null) menuInstance.purchaseSuccessful(productId, string.Empty, 1);
		if (shopMenu != null) shopMenu.ProductPurchaseSuccessful(productId);
	}

	public void purchaseFailed(string error)
	{
		if (menuInstance != null) menuInstance.cantConnect(error);
		if (shopMenu != null) shopMenu.ProductPurchaseFailure(error);
	}
}
