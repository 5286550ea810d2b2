/// <summary>
/// Trigger condition true once the current guide quest's QuestNumber is at or beyond
/// GuideQuestIndex: index 5 passes at quest 5 or 7 but not at 4.
/// </summary>
public class State_GuideQuest : EventTriggerSystem.State
{
    public int GuideQuestIndex;

    public State_GuideQuest() : base() { }

    public override void OnActive() { }
    public override bool Verify()
    {
        if(User.Instance.GuideQuestManager.GuideQuest.QuestNumber >= this.GuideQuestIndex)
            return true;

        return false;
    }

    public override string GetComment() { return MelreLix.StringBuilder.StringFormat(@"기사단 임무 Index:{0} 이 진행중인지 체크", GuideQuestIndex); }
}
