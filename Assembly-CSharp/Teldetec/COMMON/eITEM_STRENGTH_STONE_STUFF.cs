namespace Teldetec.COMMON
{
    /// <summary>Stone slots of an item strengthening (GS_ITEM_RANK_SET_ACK.i64ItemID_Material_Stone holds 5).</summary>
    public enum eITEM_STRENGTH_STONE_STUFF
    {
        STONE_STUFF_END = 5,
    }
}
