namespace Teldetec.COMMON
{
    /// <summary>Keys of the "notify" text table the item answers name (51: the item was equipped, the same notify
    /// the item move answer shows for an equip).</summary>
    public enum eTableTextNotify
    {
        EQUIPMENT = 51,
    }
}
