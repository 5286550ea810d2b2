/*
 * Subclasses choose the connection (Net) and how ids are named (PacketName); everything else is
 * shared. SendObject builds the bytes with MakePacket, records the name in m_SendPacketInfo and
 * then writes. A failed write or a null connection sets the block flag, and the next successful
 * write clears it.
 */
using System;
using System.Collections.Generic;
using PROTOCOL.BASE;

namespace PROTOCOL
{
    // Sending side of a connection: SendObject(id, packet) marshals the packet (TKMarshal), puts the
    // PacketHeader before it and writes it to the connection; it counts what was sent by packet name.
    public abstract class SendPacketBase
    {
        /// <summary>
        /// One entry per packet name. i32Count counts every send attempt, failed ones included,
        /// because it is recorded before the write; i32Size is the length of the first packet sent
        /// under that name.
        /// </summary>
        public List<SEND_PACKET_INFO> m_SendPacketInfo = new List<SEND_PACKET_INFO>();

        private byte _byKey1 = 0;
        private byte _byKey2 = 0;
        private bool _bUseKey = false;
        private bool _bBlockSend = false;

        protected abstract BaseNet Net { get; }
        protected abstract string PacketName(int _packetIndex);

        public byte Key1 { get { return _byKey1; } }
        public byte Key2 { get { return _byKey2; } }

        // Keys that the server hands out on connect (kept with the connection; the packets go as marshalled).
        public void SetEncryptKey(byte byKey1, byte byKey2, bool bUse = true)
        {
            _byKey1 = byKey1;
            _byKey2 = byKey2;
            _bUseKey = bUse;
        }

        // A send failed on this connection: sending is blocked until it connects again.
        public bool IsBlockSendPacket()
        {
            return _bBlockSend;
        }

        public void SetBlockSendPacket(bool bBlock)
        {
            _bBlockSend = bBlock;
        }

        /// <summary>
        /// Comparison for List.Sort that orders by count ascending, so the most-sent packet ends up
        /// last.
        /// </summary>
        public int SortByCount(SEND_PACKET_INFO _a, SEND_PACKET_INFO _b)
        {
            return _a.i32Count.CompareTo(_b.i32Count);
        }

        public static byte[] MakePacket(int _packetIndex, object _packet)
        {
            // A null packet gives an empty body, so only the header goes out.
            byte[] body = _packet == null ? new byte[0] : TKMarshal.Serialize(_packet);
            PacketHeader header = new PacketHeader(_packetIndex);
            header.size = (ushort)(BaseNet.HEADER_SIZE + body.Length);
            // The checksum is the byte sum of the body, wrapping at 256: a body of 200 and 100
            // gives 300 - 256 = 44.
            byte sum = 0;
            foreach (byte b in body)
                sum += b;
            header.checksum = sum;
            byte[] packet = new byte[header.size];
            // The header is written at offset 0 and the body is copied right after HEADER_SIZE
            // bytes, matching the size set above.
            TKMarshal.Serialize(packet, 0, header);
            Buffer.BlockCopy(body, 0, packet, BaseNet.HEADER_SIZE, body.Length);
            return packet;
        }

        public bool SendObject(int _packetIndex, object _packet)
        {
            byte[] packet = MakePacket(_packetIndex, _packet);
            AddSendPacketInfo(PacketName(_packetIndex), packet.Length);
            BaseNet net = Net;
            if (net == null || !net.Send(packet, packet.Length))
            {
                _bBlockSend = true;
                UnityEngine.Debug.LogWarning("SendObject failed : " + PacketName(_packetIndex));
                return false;
            }
            _bBlockSend = false;
            return true;
        }

        /// <summary>
        /// uint ids are cast unchecked, so values above int.MaxValue become negative before they
        /// are sent and named.
        /// </summary>
        public bool SendObject(uint _packetIndex, object _packet)
        {
            return SendObject((int)_packetIndex, _packet);
        }

        private void AddSendPacketInfo(string strPacket, int i32Size)
        {
            for (int i = 0; i < m_SendPacketInfo.Count; i++)
            {
                if (m_SendPacketInfo[i].strPacket == strPacket)
                {
                    m_SendPacketInfo[i].i32Count++;
                    return;
                }
            }
            SEND_PACKET_INFO info = new SEND_PACKET_INFO();
            info.strPacket = strPacket;
            info.i32Count = 1;
            info.i32Size = i32Size;
            m_SendPacketInfo.Add(info);
        }
    }
}
