namespace Teldetec.COMMON
{
    /// <summary>The enhance rank of an item (ITEM.byItemRank): five metals of three steps each, 15 the highest
    /// (ItemManager.GetStringByItemRank shows it as MAX).</summary>
    public enum eITEM_RANK : byte
    {
        NONE = 0,
        BRONZE_1, BRONZE_2, BRONZE_3,
        SILVER_1, SILVER_2, SILVER_3,
        GOLD_1, GOLD_2, GOLD_3,
        PLATINUM_1, PLATINUM_2, PLATINUM_3,
        MITHRIL_1, MITHRIL_2, MITHRIL_3,
    }
}
