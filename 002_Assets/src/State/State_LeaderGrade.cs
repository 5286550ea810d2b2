/// <summary>
/// Trigger condition true when the leader hero exists and its grade equals Grade exactly, so a
/// grade above Grade still gives false.
/// </summary>
public class State_LeaderGrade : EventTriggerSystem.State
{
    public int Grade = 0;

    public State_LeaderGrade() : base() { }

    public override void OnActive() {}
    public override bool Verify() 
    { 
        Teldetec.COMMON.clHeroInfo leaderInfo = User.Instance.GetLeaderHeroInfo();
        if (leaderInfo == null)
            return false;

        if(leaderInfo.GetGrade() == this.Grade)
            return true;

        return false; 
    }

    public override string GetComment() { return MelreLix.StringBuilder.StringFormat(@"주인공 영웅의 진화 등급 체크"); }
}
