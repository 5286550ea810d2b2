// Stand-in for the auth server (loopback; packets with the auth HEADER).
using System;

namespace ServerStandIn
{
    // Auth server: header = ushort size (header included), byte checksum, ushort command.
    public partial class AuthServer : LoopbackServer
    {
        protected override int HeaderSize { get { return 5; } }
        protected override int SizeOf(byte[] header) { return BitConverter.ToUInt16(header, 0); }
        protected override int TypeOf(byte[] header) { return BitConverter.ToUInt16(header, 3); }

        protected override byte[] MakeHeader(int type, int bodySize)
        {
            byte[] header = new byte[HeaderSize];
            BitConverter.GetBytes((ushort)(HeaderSize + bodySize)).CopyTo(header, 0);
            BitConverter.GetBytes((ushort)type).CopyTo(header, 3);
            return header;
        }
    }
}
