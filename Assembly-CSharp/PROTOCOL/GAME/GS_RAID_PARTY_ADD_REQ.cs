/*
 * Poolable request naming a party, a battle map and a raid type byte; OnAcquire zeroes all three.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_RAID_PARTY_ADD_REQ : global::Core.Memory.IPoolable
    {
        public long Unique;
        public int BattleMapID;
        public byte RaidType;

        public void OnAcquire()
        {
            Unique = 0;
            BattleMapID = 0;
            RaidType = 0;
        }

        public void OnRelease()
        {
        }
    }
}
