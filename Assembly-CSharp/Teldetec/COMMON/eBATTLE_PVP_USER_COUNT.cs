namespace Teldetec.COMMON
{
    /// <summary>How many players a PvP match shows (one a side, eBATTLE_PVP_USER_POSITION).</summary>
    public enum eBATTLE_PVP_USER_COUNT
    {
        eBATTLE_PVP_USER_COUNT = 2,
    }
}
