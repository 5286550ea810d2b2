namespace PROTOCOL
{
    // Head of a packet that is followed by a list of sub packets: subPacketCnt items come after it in the
    // same buffer; a list the server splits over several packets says how many are still to come.
    public class SUB_PACKET
    {
        public int subPacketCnt = 0;        // sub packets that follow this packet
        public int subMaxCnt = 0;           // sub packets of the whole list
        public int ResiduumPacketCnt = 0;   // sub packets still to come in later packets
        public int subFitstIndx = 0;        // index of the first of these sub packets in the whole list

        public SUB_PACKET()
        {
        }
    }
}
