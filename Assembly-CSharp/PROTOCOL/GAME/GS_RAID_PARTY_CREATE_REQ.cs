/*
 * Poolable request with a battle map ID, a floor ID and a difficulty level, each reset to 0 by
 * OnAcquire.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_RAID_PARTY_CREATE_REQ : global::Core.Memory.IPoolable
    {
        public int BattleMapID;
        public int FloorID;
        public int DifficultyLevel;

        public void OnAcquire()
        {
            BattleMapID = 0;
            FloorID = 0;
            DifficultyLevel = 0;
        }

        public void OnRelease()
        {
        }
    }
}
