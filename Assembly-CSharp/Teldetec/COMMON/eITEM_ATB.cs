namespace Teldetec.COMMON
{
    /// <summary>Attribute bits of an item kind (ITEM_INFO.i64ItemAtb, read with IsItemAtb): the bits that the
    /// forms name. The numbers are those the other forms test as plain values (2048 the hero-only items,
    /// 1 &lt;&lt; 29 the option change material, 1 &lt;&lt; 35 the evolution stones, 1 &lt;&lt; 36 the dismantle stones).</summary>
    public enum eITEM_ATB : long
    {
        HERO_ONLY = 2048L,
        ITEM_ATB_ETC8 = 536870912L,
        IS_RELIQUE = 1073741824L * 2,
        EXP_ITEM = 1073741824L * 4,
        EVOLUTION_STONE = 34359738368L,
        DISMANTLE_STONE = 68719476736L,
    }
}
