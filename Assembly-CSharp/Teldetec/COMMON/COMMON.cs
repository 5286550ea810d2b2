namespace Teldetec.COMMON
{
    /// <summary>Constants shared with the server that the forms read as COMMON.x: the rune slots of one rune
    /// type on a page and the highest rune grade (a rune of it can't be composed or evolved further).</summary>
    public static partial class COMMON
    {
        public const short nRUNE_EQUIP_MAX = CRUNE_PACKET_INFO.SLOT_COUNT;
        public const int nRUNE_LEVEL_MAX = 3;
    }
}
