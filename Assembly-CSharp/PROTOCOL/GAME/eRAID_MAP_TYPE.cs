namespace PROTOCOL.GAME
{
    // Kind of raid map that a raid map open request/answer names.
    public enum eRAID_MAP_TYPE : byte
    {
        RAID_MAP_TYPE_NORMAL = 0,
    }
}
