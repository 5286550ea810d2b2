namespace Teldetec.COMMON
{
    /// <summary>What an item evolution used as material (GS_ITEM_EVOLUTION_ACK.byType): an item, the kind the
    /// evolution forms send (they leave byType at 0 and name the material item).</summary>
    public enum eEVOLUTION_TYPE
    {
        EVOLUTION_ITEM = 0,
    }
}
