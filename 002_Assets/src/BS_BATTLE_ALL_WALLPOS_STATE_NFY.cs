/*
 * Adds i32ScenarioID, i32BattleMapID and i32ZoneIndex to what SUB_PACKET provides. OnAcquire
 * zeroes all three, and OnRelease does nothing.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_BATTLE_ALL_WALLPOS_STATE_NFY : SUB_PACKET, IPoolable
    {
        public int i32ScenarioID;
        public int i32BattleMapID;
        public int i32ZoneIndex;

        public BS_BATTLE_ALL_WALLPOS_STATE_NFY()
        {
        }

        public void OnAcquire()
        {

            i32ScenarioID = 0;
            i32BattleMapID = 0;
            i32ZoneIndex = 0;
        }

        public void OnRelease()
        {
        }
    }
}
