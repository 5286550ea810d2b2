namespace Teldetec.COMMON
{
    /// <summary>The slots of the items a player takes into battle (clBATTLEROOM_USER_USE_ITEM, one a slot).</summary>
    public enum eITEM_LOWSORT
    {
        USE_ITEM_MAX_SLOT = 3,
    }
}
