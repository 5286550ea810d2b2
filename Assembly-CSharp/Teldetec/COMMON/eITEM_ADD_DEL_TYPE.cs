namespace Teldetec.COMMON
{
    /// <summary>Kind of an agit item log entry: which currency was added or taken.</summary>
    public enum eITEM_ADD_DEL_TYPE : sbyte
    {
        GOLD_ADD,
        GOLD_DEL,
        HEART_ADD,
        HEART_DEL,
    }
}
