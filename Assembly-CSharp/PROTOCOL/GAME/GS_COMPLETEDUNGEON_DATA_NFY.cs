/*
 * Pooled notification built on SUB_PACKET, holding a result and two reward arrays sized by
 * QuestValue.MaxLevelGrade and BattleRepeatInfo.MaxBattleRepeat.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_COMPLETEDUNGEON_DATA_NFY : SUB_PACKET, global::Core.Memory.IPoolable
    {
        public int result;
        public SCENARIO_RANK_REWARD_INFO[] _ScenarioRankRewardInfo = new SCENARIO_RANK_REWARD_INFO[QuestValue.MaxLevelGrade];
        public BATTLE_REPEAT_REWARD_INFO[] _BattleRepeatRewardInfo = new BATTLE_REPEAT_REWARD_INFO[BattleRepeatInfo.MaxBattleRepeat];

        /// <summary>
        /// Fills every slot of both arrays once, so no entry is null; OnAcquire later resets only
        /// result and leaves the entries with their last values.
        /// </summary>
        public GS_COMPLETEDUNGEON_DATA_NFY()
        {
            for (int i = 0; i < _ScenarioRankRewardInfo.Length; i++) _ScenarioRankRewardInfo[i] = new SCENARIO_RANK_REWARD_INFO();
            for (int i = 0; i < _BattleRepeatRewardInfo.Length; i++) _BattleRepeatRewardInfo[i] = new BATTLE_REPEAT_REWARD_INFO();
        }

        public void OnAcquire()
        {
            result = 0;
        }

        public void OnRelease()
        {
        }
    }
}
