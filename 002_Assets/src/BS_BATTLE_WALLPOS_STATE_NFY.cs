/*
 * Describes one wall position by scenario, map, wall index and zone, plus a bIsNavigable flag.
 * OnAcquire sets the numbers to 0 and the flag to false.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_BATTLE_WALLPOS_STATE_NFY : IPoolable
    {

        public int i32ScenarioID;
        public int i32BattleMapID;
        public int i32WallIndex;
        public int i32ZoneIndex;
        /// <summary>
        /// After a reset this is false, so a wall reads as not navigable until a value is written.
        /// </summary>
        public bool bIsNavigable;

        public BS_BATTLE_WALLPOS_STATE_NFY()
        {

        }

        public void OnAcquire()
        {

            i32ScenarioID = 0;
            i32BattleMapID = 0;
            i32WallIndex = 0;
            i32ZoneIndex = 0;
            bIsNavigable = false;
        }

        public void OnRelease()
        {
        }
    }
}
