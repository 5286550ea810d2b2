namespace PROTOCOL.GAME
{
    // Index of a store purchase that names no goods yet.
    public enum eBUY_ERROR : short
    {
        Index_Err = -1,
    }
}
