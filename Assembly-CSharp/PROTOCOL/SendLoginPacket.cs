/*
 * Sender for the login connection: Net fetches BaseNet_Auth on each call, and ids are
 * eLOGIN_PACKET_ID values passed as int and named back through the same enum for logs and counts.
 */
using PROTOCOL.GAME.ID;

namespace PROTOCOL
{
    // Sends to the login server (BaseNet_Auth).
    public class SendLoginPacket : SendPacketBase
    {
        private static SendLoginPacket _instance;

        public static SendLoginPacket GetInstance()
        {
            if (_instance == null)
                _instance = new SendLoginPacket();
            return _instance;
        }

        protected override BaseNet Net { get { return BaseNet_Auth.GetInstance(); } }

        protected override string PacketName(int _packetIndex)
        {
            // An unnamed id value shows up as its digits instead of a member name.
            return ((eLOGIN_PACKET_ID)_packetIndex).ToString();
        }

        public bool SendObject(eLOGIN_PACKET_ID _packetIndex, object _packet)
        {
            return SendObject((int)_packetIndex, _packet);
        }
    }
}
