namespace PROTOCOL
{
    // Count of the packets of one kind sent (the packet statistics the debug views print).
    public class SEND_PACKET_INFO
    {
        public int i32Count = 0;
        public int i32Size = 0;
        public string strPacket = string.Empty;
    }
}
