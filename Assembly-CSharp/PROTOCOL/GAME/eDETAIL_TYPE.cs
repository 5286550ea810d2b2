namespace PROTOCOL.GAME
{
    // User detail value that an answer updates; NONE when it updates none.
    public enum eDETAIL_TYPE : byte
    {
        NONE = 0,
    }
}
