namespace Teldetec.COMMON
{
    // One entry of the open schedule (GS_OPENSCHEDULE_INFO_ACK sub packets): what opens, and from when to when.
    public class clOPENSCHEDULEDATA : Core.Memory.IPoolable
    {
        public short i16OpenIndex;
        public byte eOpenScheduleType;
        public long i64Unique;
        public long i64StartTimeTicks;
        public long i64EndTimeTicks;
        public bool bOpen;

        public void OnAcquire()
        {
            i16OpenIndex = 0;
            eOpenScheduleType = 0;
            i64Unique = 0;
            i64StartTimeTicks = 0;
            i64EndTimeTicks = 0;
            bOpen = false;
        }

        public void OnRelease()
        {
        }
    }
}
