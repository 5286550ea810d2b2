/*
 * Sender for BaseNet_Game keyed by ePACKET_ID and created on the first GetInstance, with static
 * fields next to it that hold device and account values. The typed SendObject only casts its id
 * and hands over to SendPacketBase.
 */
using PROTOCOL.GAME.ID;

namespace PROTOCOL
{
    // Sends to the game server (BaseNet_Game). Also keeps the device/account fields the login requests copy.
    public class SendPacket : SendPacketBase
    {
        private static SendPacket _instance;

        /// <summary>
        /// Static char buffers of fixed length (256, 512 or 64 chars), shared by the whole process
        /// rather than held by each sender.
        /// </summary>
        public static char[] ID = new char[256];
        public static char[] PUSHTOKEN = new char[512];
        public static char[] DeviceID = new char[512];
        public static char[] OSVersion = new char[64];
        public static char[] DeviceModel = new char[64];
        public static short AuthType = 0;
        public static short PlatformType = 0;
        public static long ServerTicks = 0;

        public static SendPacket GetInstance()
        {
            if (_instance == null)
                _instance = new SendPacket();
            return _instance;
        }

        protected override BaseNet Net { get { return BaseNet_Game.GetInstance(); } }

        protected override string PacketName(int _packetIndex)
        {
            return ((ePACKET_ID)_packetIndex).ToString();
        }

        public bool SendObject(ePACKET_ID _packetIndex, object _packet)
        {
            return SendObject((int)_packetIndex, _packet);
        }
    }
}
