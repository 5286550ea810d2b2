namespace PROTOCOL.GAME
{
    /// <summary>How an item evolution request (GS_ITEM_EVOLUTION_REQ.byType) treats the item's random options:
    /// drawn anew, or kept as chosen (byRandomOptionKeep).</summary>
    public enum eITEM_EVOLUTION_TYPE : byte
    {
        NORMAL = 0,
        FIXOPTION = 1,
    }
}
