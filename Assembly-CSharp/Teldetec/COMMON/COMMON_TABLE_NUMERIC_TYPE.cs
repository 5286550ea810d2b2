namespace Teldetec.COMMON
{
    /// <summary>Numeric constants of the common constant table that the skill tree reads by rarity (the extra tiers a
    /// normal, rare or legend hero may learn); numbered after the named common constants.</summary>
    public enum COMMON_TABLE_NUMERIC_TYPE
    {
        SKILLTREE_NORMAL_MAX = eCommonConstantType.eCommonConstant_Max + 1,
        SKILLTREE_RARE_MAX,
        SKILLTREE_LEGEND_MAX,
    }
}
