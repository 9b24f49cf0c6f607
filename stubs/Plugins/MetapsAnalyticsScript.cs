// Stand-in for the Metaps Analytics SDK (a metrics service): every call is accepted and nothing is sent.
public static class MetapsAnalyticsScript
{
	public static void TrackEvent(string category, string name) { }
	public static void TrackEvent(string category, string name, int value) { }
	public static void TrackPurchase(string productId, double price, string currencyCode) { }
	public static void SetPushNotificationEnabled(bool enabled) { }
	public static void SetUserProfile(string key, string value) { }
}
