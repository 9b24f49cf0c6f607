// Stand-in for the Unity engine: the billing stand-in's one test call (see Purchasing.cs).
namespace UnityEngine
{
	public static partial class StandIn
	{
		/// <summary>For a test only: the store takes payment for this product id, so its next purchase goes
		/// through ProcessPurchase with a valid receipt. Nothing else makes a purchase paid.</summary>
		public static void SetProductPaid(string productId)
		{
			Purchasing.StandInStore.paid.Add(productId);
		}
	}
}
