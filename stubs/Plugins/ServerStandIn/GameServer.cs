// Stand-in for the game, battle and login servers (loopback; packets with the client's PacketHeader).
using System;

namespace ServerStandIn
{
    // Game, battle and login servers: header = ushort size (header included), byte checksum, int type, short param.
    public partial class GameServer : LoopbackServer
    {
        protected override int HeaderSize { get { return 9; } }
        protected override int SizeOf(byte[] header) { return BitConverter.ToUInt16(header, 0); }
        protected override int TypeOf(byte[] header) { return BitConverter.ToInt32(header, 3); }

        protected override byte[] MakeHeader(int type, int bodySize)
        {
            byte[] header = new byte[HeaderSize];
            BitConverter.GetBytes((ushort)(HeaderSize + bodySize)).CopyTo(header, 0);
            BitConverter.GetBytes(type).CopyTo(header, 3);
            return header;
        }
    }
}
