// Stand-in for the game's servers: a packet that a client sent to a server stand-in.

namespace ServerStandIn
{
    public partial class ReceivedPacket
    {
        public int Type;        // packet id / command of the header
        public byte[] Header;
        public byte[] Body;
    }
}
