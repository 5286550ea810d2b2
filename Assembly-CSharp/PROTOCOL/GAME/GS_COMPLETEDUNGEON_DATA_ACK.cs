/*
 * Pooled answer with a result and three data objects created once with the answer; OnAcquire
 * resets only result, so the three objects keep whatever their last use left in them.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_COMPLETEDUNGEON_DATA_ACK : global::Core.Memory.IPoolable
    {
        public int result;
        public clCOMPLETEDUNGEON_DATA _Data = new clCOMPLETEDUNGEON_DATA();
        public SCENARIO_RANK_REWARD_INFO _ScenarioRankRewardInfo = new SCENARIO_RANK_REWARD_INFO();
        public BATTLE_REPEAT_REWARD_INFO _BattleRepeatRewardInfo = new BATTLE_REPEAT_REWARD_INFO();

        public void OnAcquire()
        {
            result = 0;
        }

        public void OnRelease()
        {
        }
    }
}
