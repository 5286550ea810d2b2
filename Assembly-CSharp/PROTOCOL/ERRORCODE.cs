namespace PROTOCOL
{
    // Results of the battle server's chat answer (BS_CHAT_ACK.result).
    public static class ERRORCODE
    {
        public const int CHAT_OK = 0;
        public const int CHAT_INVALID_WARNING = 1;
    }
}
