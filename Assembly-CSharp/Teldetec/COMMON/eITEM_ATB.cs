namespace Teldetec.COMMON
{
    // Attribute bits of an item (ITEM_INFO.i64ItemAtb, tested with ITEM_INFO.IsItemAtb).
    public static class eITEM_ATB
    {
        public const long IA_NONE_TAB_TITLE = 1L << 0;              // a single reward shown without the tab title
        public const long IA_RANDOM_BOX = 1L << 1;                  // opens into a random reward
        public const long HERO_ONLY = 1L << 2;
        public const long IS_RELIQUE = 1L << 3;
        public const long ITEM_ATB_ETC8 = 1L << 4;
        public const long ITEM_ATB_RANDOM_ABILITY_CHANGE = 1L << 5; // its random abilities can be changed
        public const long NO_SHOW_GETINFO = 1L << 6;                // not shown in the "item got" popup
        public const long SELECT = 1L << 7;                         // the player selects the reward
        public const long CLASS_CHANGE = 1L << 8;
        public const long IS_SHOW_CHANGED_PVPMEDAL = 1L << 9;
        public const long NOT_COLUMN_DRAW = 1L << 10;
        public const long ITEM_ATB2_02_RARE_PCT_EQUIPE = 1L << 11;
        public const long PACK = 1L << 12;
        public const long HEROBOX = 1L << 13;
    }
}
