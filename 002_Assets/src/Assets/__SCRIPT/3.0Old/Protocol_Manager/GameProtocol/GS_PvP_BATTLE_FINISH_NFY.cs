/*
 * PvP battle finish notice with the ID of the unit that died and a battle result. OnAcquire
 * restores -1 and 0.
 */
using Core.Memory;

namespace PROTOCOL.GAME
{
    public class GS_PvP_BATTLE_FINISH_NFY : IPoolable
    {
        public long DieUnique;
        public int BattleResult = -1;

        public void OnAcquire()
        {
            BattleResult = -1;
            DieUnique = 0;
        }

        public void OnRelease()
        {
        }
    }
}
