namespace Teldetec.COMMON
{
    /// <summary>State bits of one item (ITEM.i64StateAtb): new since last looked at, locked against sale and use
    /// as material, chosen as material in a smithy form, and each random option kept by the user at a change.</summary>
    public enum eITEM_STATEATB : long
    {
        ITEM_STATEATB_NONE = 0,
        ITEM_STATEATB_NEW = 0x01,
        ITEM_STATEATB_LOCK = 0x02,
        ITEM_STATEATB_SELECTED = 0x04,
        ITEM_STATEATB_OPT1_USER_LOCKED = 0x08,
        ITEM_STATEATB_OPT2_USER_LOCKED = 0x10,
        ITEM_STATEATB_OPT3_USER_LOCKED = 0x20,
        ITEM_STATEATB_NO_ENHANCE = 0x40,
    }
}
