/*
 * Static wrapper around SimpleIAP for one non-consumable remove-ads product; buying it turns ads
 * off through AdsHelper.IsAdsEnabled. Initialize subscribes the purchase handler once and loads
 * products only if they are not loaded yet.
 */
using UnityEngine;

/// <summary>
/// IAP handler.
/// </summary>
public class IAPHandler
{
	public static IAPProduct IAP_REMOVE_ADS = new IAPProduct("com.norritro.jumproom.iap.removeads", IAPProductType.NonConsumable);
	
	public const string ANDROID_BASE64_PUBLIC_KEY = "YOUR_ANDROID_BASE64_PUBLIC_KEY";
	
	static bool _eventsInitialized = false;
	
	public static void Initialize()
	{
		SetupEventsIfNeeded();
		
		if (SimpleIAP.IsProductsLoaded)
			return;
		
		SimpleIAP.Initialize(ANDROID_BASE64_PUBLIC_KEY, IAP_REMOVE_ADS);
		SimpleIAP.LoadProducts();
	}
	
	public static void PurchaseRemoveAds()
	{
		// Before products are loaded, a purchase request only starts loading and returns, so the
		// purchase must be requested again.
		if (!SimpleIAP.IsProductsLoaded)
		{
			Initialize();
			return;
		}
		
		SimpleIAP.PurchaseProduct(IAP_REMOVE_ADS);
	}
	
	public static void RestorePurchases()
	{
		SimpleIAP.RestorePurchases();
	}
	
	static void SetupEventsIfNeeded()
	{
		if (_eventsInitialized)
			return;
		
		SimpleIAP.productPurchased += ProductPurchased;
		
		_eventsInitialized = true;
	}
	
	static void ProductPurchased(IAPProduct product)
	{
		if (product == IAP_REMOVE_ADS)
			AdsHelper.IsAdsEnabled = false;
	}
}
