/*
 * Sender bound to BaseNet_Battle and created on the first GetInstance. The typed SendObject casts
 * an eBATTLE_PACKET_ID to int for the base send, and PacketName casts it back for logs and counts.
 */
using PROTOCOL.BATTLE.ID;

namespace PROTOCOL
{
    // Sends to the battle server (BaseNet_Battle).
    public class SendBattlePacket : SendPacketBase
    {
        private static SendBattlePacket _instance;

        public static SendBattlePacket GetInstance()
        {
            if (_instance == null)
                _instance = new SendBattlePacket();
            return _instance;
        }

        protected override BaseNet Net { get { return BaseNet_Battle.GetInstance(); } }

        protected override string PacketName(int _packetIndex)
        {
            // An id with no named eBATTLE_PACKET_ID member prints as its number.
            return ((eBATTLE_PACKET_ID)_packetIndex).ToString();
        }

        public bool SendObject(eBATTLE_PACKET_ID _packetIndex, object _packet)
        {
            return SendObject((int)_packetIndex, _packet);
        }
    }
}
