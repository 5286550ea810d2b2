namespace Teldetec.COMMON
{
    /// <summary>Side of the PvP match screen a player stands on (index of the per-player windows and models).</summary>
    public enum eBATTLE_PVP_USER_POSITION
    {
        eBATTLE_PVP_USER_POSITION_LEFT = 0,
        eBATTLE_PVP_USER_POSITION_RIGHT = 1,
    }
}
