namespace Teldetec.COMMON
{
    /// <summary>Need-item slots of an item composition or evolution (GS_ITEM_EVOLUTION_ACK._NeedItemData holds 4).</summary>
    public enum eITEM_COMPOSE_STUFF
    {
        MATERIAL = 4,
    }
}
