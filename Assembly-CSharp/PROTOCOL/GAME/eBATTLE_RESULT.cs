namespace PROTOCOL.GAME
{
    // Outcome of a PvP battle as the finish answer carries it; NONE until the server sets it.
    public enum eBATTLE_RESULT
    {
        RESULT_NONE = 0,
    }
}
