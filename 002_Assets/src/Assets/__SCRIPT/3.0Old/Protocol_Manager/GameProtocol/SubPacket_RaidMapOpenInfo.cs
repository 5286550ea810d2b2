/*
 * One raid map's open info: raid ID, map ID, map state and day of week. The open-map packets embed
 * this record, and OnAcquire zeroes all four fields.
 */
using Core.Memory;

namespace PROTOCOL.GAME
{
    public class SubPacket_RaidMapOpenInfo : IPoolable
    {
        public int RaidUnique;
        public int MapID;
        public byte MapState;
        public int i32DayOfWeek;

        public void OnAcquire()
        {
            RaidUnique = 0;
            MapID = 0;
            MapState = 0;
            i32DayOfWeek = 0;
        }

        public void OnRelease()
        {
        }
    }
}
