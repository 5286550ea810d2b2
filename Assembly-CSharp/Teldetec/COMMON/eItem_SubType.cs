namespace Teldetec.COMMON
{
    /// <summary>Item kind bits (ITEM_INFO.i64ItemAtb, read with IsItemAtb) that route a received item to the
    /// action-power counters, the friendship points or the agit store instead of the item inventory.</summary>
    public enum eItem_SubType : long
    {
        ACTIONPOWER0 = 1L << 12,
        ACTIONPOWER1 = 1L << 13,
        ACTIONPOWER2 = 1L << 14,
        ACTIONPOWER3 = 1L << 15,
        ACTIONPOWER4 = 1L << 16,
        MOD_SHIP_POINT = 1L << 17,  // friendship points
        AGIT = 1L << 18,            // counted in the agit item log
        AGIT_INVENTORY = 1L << 19,  // kept in the agit inventory
        AGIT_MAKE = 1L << 20,       // made in the agit, kept in the item inventory
    }
}
