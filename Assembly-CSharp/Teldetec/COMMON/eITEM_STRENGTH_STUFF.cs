namespace Teldetec.COMMON
{
    /// <summary>Material slots of an item strengthening (GS_ITEM_RANK_SET_ACK.i64ItemID_Material holds 15).</summary>
    public enum eITEM_STRENGTH_STUFF
    {
        STUFF_END = 15,
    }
}
