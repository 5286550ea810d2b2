/// <summary>
/// Trigger condition true when MapIndex appears as i16Index in the user's completed-dungeon array;
/// the scan stops at the first match, and an empty array gives false.
/// </summary>
public class State_BattleStage : EventTriggerSystem.State
{
    public int MapIndex;

    public State_BattleStage() : base() { }

    public override void OnActive() {}
    public override bool Verify()
    {
        int finishDungeon_num = User.Instance.m_COMPLETEDUNGEON.Length;
        for (int j = 0; j < finishDungeon_num; ++j)
        {
            if(User.Instance.m_COMPLETEDUNGEON[j].i16Index == MapIndex)
                return true;
        }

        return false;
    }

    public override string GetComment() { return MelreLix.StringBuilder.StringFormat(@"Battle Stage {0} 을 완료했는지 체크", MapIndex); }
}
