/// <summary>The character attribute bits of the char table's CharAtb column (NrTableCharInfo.IsCharAtb):
/// a barricade (BARROW), the fourth (female) body, the sexes a support hero takes, the voodoo dolls that take a
/// hit state (VOODOO_100..114) and the items a character makes no use of (INVALIDATION_ITEM_100..114).</summary>
public static class eCharAtb
{
    public const long BARROW = 1L << 1;
    public const long BODY4 = 1L << 2;
    public const long SupportSexMale = 1L << 3;
    public const long SupportSexFemale = 1L << 4;
    public const long VOODOO_100 = 1L << 5;
    public const long VOODOO_101 = 1L << 6;
    public const long VOODOO_102 = 1L << 7;
    public const long VOODOO_103 = 1L << 8;
    public const long VOODOO_104 = 1L << 9;
    public const long VOODOO_105 = 1L << 10;
    public const long VOODOO_106 = 1L << 11;
    public const long VOODOO_107 = 1L << 12;
    public const long VOODOO_108 = 1L << 13;
    public const long VOODOO_109 = 1L << 14;
    public const long VOODOO_110 = 1L << 15;
    public const long VOODOO_111 = 1L << 16;
    public const long VOODOO_112 = 1L << 17;
    public const long VOODOO_113 = 1L << 18;
    public const long VOODOO_114 = 1L << 19;
    public const long INVALIDATION_ITEM_100 = 1L << 20;
    public const long INVALIDATION_ITEM_101 = 1L << 21;
    public const long INVALIDATION_ITEM_102 = 1L << 22;
    public const long INVALIDATION_ITEM_103 = 1L << 23;
    public const long INVALIDATION_ITEM_104 = 1L << 24;
    public const long INVALIDATION_ITEM_105 = 1L << 25;
    public const long INVALIDATION_ITEM_106 = 1L << 26;
    public const long INVALIDATION_ITEM_107 = 1L << 27;
    public const long INVALIDATION_ITEM_108 = 1L << 28;
    public const long INVALIDATION_ITEM_109 = 1L << 29;
    public const long INVALIDATION_ITEM_110 = 1L << 30;
    public const long INVALIDATION_ITEM_111 = 1L << 31;
    public const long INVALIDATION_ITEM_112 = 1L << 32;
    public const long INVALIDATION_ITEM_113 = 1L << 33;
    public const long INVALIDATION_ITEM_114 = 1L << 34;
}
