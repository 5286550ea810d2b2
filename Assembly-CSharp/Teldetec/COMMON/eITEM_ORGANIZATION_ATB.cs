namespace Teldetec.COMMON
{
    /// <summary>Attribute bits of an item kind (ITEM_INFO.i64ItemAtb) that sort it into a group. The rune bit is the one
    /// that the inventory slot tests (as its hidden-item bit) to draw the icon from the rune atlas (Atlas_Sol64x64).</summary>
    public enum eITEM_ORGANIZATION_ATB : long
    {
        ITEM_ORNIZATION_RUNE = 549755813888L,
    }
}
