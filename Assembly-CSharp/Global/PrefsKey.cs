// Keys of the values the client keeps in PlayerPrefs.
public static class PrefsKey
{
    // The store product and receipt of a purchase not yet confirmed by the server.
    public const string SHOP_PRODUCT_ID = "SHOP_PRODUCT_ID";
    public const string SHOP_RECEIPT = "SHOP_RECEIPT";
}
