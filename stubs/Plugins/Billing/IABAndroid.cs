// Stand-in for the Android in-app billing plug-in (IABAndroid): there is no billing service here, so nothing can
// ever be bought. init answers (on a later frame, as the device would) that billing is not supported, and every
// purchase request ends in IABAndroidManager.purchaseFailedEvent. It never reports a purchase.
public static class IABAndroid
{
	const string Unavailable = "billing service is not available";

	public static void init(string publicKey)
	{
		IABAndroidManager.Post(delegate { IABAndroidManager.RaiseBillingSupported(false); });
	}

	public static void purchaseProduct(string productId, string developerPayload)
	{
		IABAndroidManager.Post(delegate { IABAndroidManager.RaisePurchaseFailed(productId, Unavailable); });
	}

	// Nothing was ever bought, so nothing is pending.
	public static void confirmPendingPurchases() { }

	public static void removePendingPurchases() { }

	public static void stopBillingService() { IABAndroidManager.DropPending(); }
}
