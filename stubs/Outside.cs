// Stand-ins for outside code the game calls (not the makers' code): two image-effect
// components that only exist, the ad service, which shows no ad and logs the request, and the
// Google Play billing plugin, which always answers unpaid.
using System;
using UnityEngine;

namespace BlendModes
{
	public class BlendModeEffect : MonoBehaviour { }
}

namespace UnityStandardAssets.ImageEffects
{
	public class ScreenOverlay : MonoBehaviour { }
}

public static class AdsManager
{
	public static void showInterstitialAd() { Debug.Log("Ad requested: none is shown."); }
}

public class GooglePurchase
{
	public string productId;
}

public static class GoogleIABManager
{
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void PurchaseFailed(string error, int response)
	{
		Debug.Log(error);
		purchaseFailedEvent?.Invoke(error, response);
	}
	internal static void ConsumeFailed(string error) { consumePurchaseFailedEvent?.Invoke(error); }
}

public static class GoogleIAB
{
	// Google Play's response code for a purchase the user cancelled.
	const int UserCanceled = 1;

	public static void init(string publicKey) { }
	public static void queryInventory(string[] skus) { Debug.Log("Billing: nothing is owned."); }
	public static void purchaseProduct(string sku, string developerPayload) { GoogleIABManager.PurchaseFailed("Billing: " + sku + " was not paid.", UserCanceled); }
	public static void consumeProduct(string sku) { GoogleIABManager.ConsumeFailed("Billing: " + sku + " is not owned."); }
}
