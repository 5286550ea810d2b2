using UnityEngine;

// The Google Play store's billing object: the lobby creates it once and it lives across stages.
// No store can be reached here, so there is never an unfinished purchase to recover, and a product
// cannot be consumed (nothing was paid).
public class BillingManager_Google : MonoBehaviour
{
    private static BillingManager_Google _instance = null;
    public static BillingManager_Google Instance { get { return _instance; } }

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        if (_instance == this)
            _instance = null;
    }

    // Looks for purchases paid but not granted yet, to hand them to the server again.
    public void StartRecoveryItem()
    {
        Debug.Log("BillingManager_Google: no unfinished purchase (no store)");
    }

    // Asks the store to consume the product so that it can be bought again; true when the store did.
    public bool ConsumeProduct(string productID)
    {
        Debug.Log("BillingManager_Google: " + productID + " not consumed (no store)");
        return false;
    }
}
