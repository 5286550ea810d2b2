namespace Teldetec.COMMON
{
    // Constants shared by the client and the server that the packets and the user data name.
    public static partial class COMMON_CONSTANT
    {
        // mail box kinds of the mail delete/receive-all requests
        public const short MAIL_TYPE_NONE = 0;
        public const short MAIL_TYPE_NORMAL = 1;

        // option slots of an item (cl_ITEM_OPTION arrays hold three)
        public const byte ITEM_OPTION_MAX = 3;

        // strategy slots of the agit (as many as the agit keeps strategies)
        public const byte AGIT_STRATEGY_OPTION_MAX = (byte)COMMON_Type.STRATEGY_Type.ARRAY_MAX;

        // achievement kind of an achievement request; NONE asks for every kind
        public enum ACHIEVEMENT_TYPE : byte
        {
            NONE = 0,
        }
    }
}
