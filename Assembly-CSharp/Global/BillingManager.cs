using Teldetec.COMMON;
using UnityEngine;

// The client's in-app billing: the store this build sells through and the purchase of a product that the server
// has checked. No store can be reached here, so a purchase is answered as not paid and nothing is granted.
public static class BillingManager
{
    public static eBillingManager_Type eBillingType = eBillingManager_Type.BillingManager_Google;

    private static string _strLastProductID = string.Empty;

    // The product last asked for (whether or not it was paid).
    public static string LastProductID { get { return _strLastProductID; } }

    // Asks the store to charge for the product; true when it was paid.
    public static bool PurchaseItem(string productID)
    {
        _strLastProductID = productID;
        Debug.Log("BillingManager: " + productID + " was not paid (no store)");
        return false;
    }
}
