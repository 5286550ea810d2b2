namespace Teldetec.COMMON
{
    /// <summary>Item uniques that stand for the user's currencies and agit resources rather than items.</summary>
    public enum eITEM_UNIQUE_TYPE : int
    {
        MONEY = 999999,   // gold
        HEAERS = 988888,  // hearts
        AGIT_IRON = 3,
        AGIT_WOOD = 4,
        DIAMOND = 5,
    }
}
