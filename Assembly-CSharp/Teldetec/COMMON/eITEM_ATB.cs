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
        // bits the receive handlers test
        IA_NONE_TAB_TITLE = 1L << 0,              // a single reward, shown without the tab title
        IA_RANDOM_BOX = 1L << 1,                  // opens into a random reward
        ITEM_ATB_RANDOM_ABILITY_CHANGE = 1L << 2, // its random abilities can be changed
        NO_SHOW_GETINFO = 1L << 3,                // not shown in the "item got" popup
        SELECT = 1L << 4,                         // the player selects the reward
        CLASS_CHANGE = 1L << 5,
        IS_SHOW_CHANGED_PVPMEDAL = 1L << 6,
        NOT_COLUMN_DRAW = 1L << 7,
        ITEM_ATB2_02_RARE_PCT_EQUIPE = 1L << 8,
        PACK = 1L << 9,
        HEROBOX = 1L << 10,
    }
}
