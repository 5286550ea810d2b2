namespace PROTOCOL.GAME
{
    // Values the mail packets send.
    public static class NetDefine
    {
        // Mail box a reward is taken from.
        public enum eMAIL_TYPE_IN_UV : short
        {
            /// <summary>
            /// A short enum; 0 is also the default that a field of this type holds.
            /// </summary>
            MAIL_TYPE_RECIEVE_UREWARD_INBOX = 0,
        }
    }
}
