/*
 * Poolable answer with a result, party unique, map, floor and difficulty, plus one member record.
 * OnAcquire zeroes the five numbers, and RaidUserData, created once with the packet, stays across
 * reuse.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_RAID_PARTY_CREATE_ACK : global::Core.Memory.IPoolable
    {
        public int result;
        public long Unique;
        public int BattleMapID;
        public int FloorID;
        public int DifficultyLevel;
        public cl_RAIDPARTY_MEMBER_DATA RaidUserData = new cl_RAIDPARTY_MEMBER_DATA();

        public void OnAcquire()
        {
            result = 0;
            Unique = 0;
            BattleMapID = 0;
            FloorID = 0;
            DifficultyLevel = 0;
        }

        public void OnRelease()
        {
        }
    }
}
