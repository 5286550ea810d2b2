// Stand-in for the Tapjoy Unity SDK: purchase tracking is written to the log, nothing is sent.
namespace TapjoyUnity
{
	public partial class Tapjoy
	{
		public static void TrackPurchase(string productId, string currencyCode, double productPrice, string campaignId)
		{
			UnityEngine.Debug.Log("Tapjoy.TrackPurchase: " + productId + " " + productPrice + " " + currencyCode);
		}
	}
}
