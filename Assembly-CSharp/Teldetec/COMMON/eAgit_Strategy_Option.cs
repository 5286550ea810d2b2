namespace Teldetec.COMMON
{
    /// <summary>Strategy slots of the agit (index into the agit's strategy data, COMMON_CONSTANT.AGIT_STRATEGY_OPTION_MAX of them).</summary>
    public enum eAgit_Strategy_Option : byte
    {
        OPTION0 = (byte)COMMON_Type.STRATEGY_Type.NONE,
        OPTION1,
        OPTION2,
        OPTION3,
        OPTION4,
        OPTION5,
        OPTION6,
        OPTION7,
    }
}
