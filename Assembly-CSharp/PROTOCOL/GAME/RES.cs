namespace PROTOCOL.GAME
{
    // Result value of an answer before the server has set it.
    public static class RES
    {
        public const int INVALID = -1;
    }
}
