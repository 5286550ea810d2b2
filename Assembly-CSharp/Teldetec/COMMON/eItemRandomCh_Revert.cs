namespace Teldetec.COMMON
{
    /// <summary>The answer of the user after an item's random options were changed (byRevert of the request):
    /// keep the new options, or go back to the ones before.</summary>
    public enum eItemRandomCh_Revert : byte
    {
        BUTTON_TYPE_SAVE = 0,
        BUTTON_TYPE_REVERT = 1,
    }
}
