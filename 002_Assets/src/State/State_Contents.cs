/// <summary>
/// Trigger condition true exactly when the user's current contents type equals ContentsType; the
/// default None matches only while the user also reports None.
/// </summary>
public class State_Contents : EventTriggerSystem.State
{
    public Define.eContentsType ContentsType = Define.eContentsType.None;

    public State_Contents() : base() { }

    public override void OnActive() {}
    public override bool Verify()
    { 
        if(User.Instance.ContentsType == ContentsType)
            return true;

        return false;
    }

    public override string GetComment() { return MelreLix.StringBuilder.StringFormat(@"Lobby 에서 {0} 기능을 사용중인지 여부", ContentsType.ToString()); }
}
