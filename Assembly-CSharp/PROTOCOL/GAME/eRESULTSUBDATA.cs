namespace PROTOCOL.GAME
{
    // Sub result of an answer; SUCCESS when nothing more is to be said.
    public enum eRESULTSUBDATA
    {
        SUCCESS = 0,
    }
}
