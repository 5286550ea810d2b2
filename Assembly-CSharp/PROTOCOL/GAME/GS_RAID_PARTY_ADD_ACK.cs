/*
 * Poolable answer that also derives from SUB_PACKET, carrying a result, a party unique, map and
 * floor IDs and a difficulty level; OnAcquire zeroes these five and touches nothing inherited.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_RAID_PARTY_ADD_ACK : SUB_PACKET, global::Core.Memory.IPoolable
    {
        public int result;
        public long Unique;
        public int BattleMapID;
        public int FloorID;
        public int DifficultLevel;

        public void OnAcquire()
        {
            result = 0;
            Unique = 0;
            BattleMapID = 0;
            FloorID = 0;
            DifficultLevel = 0;
        }

        public void OnRelease()
        {
        }
    }
}
