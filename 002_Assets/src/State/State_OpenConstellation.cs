/// <summary>
/// State_OpenConstellation - 별자리 UI 가 열려 있나?
/// 
/// </summary>
public class State_OpenConstellation : EventTriggerSystem.State
{
    public State_OpenConstellation() : base() { }

    public override void OnActive() {}
    public override bool Verify()
    { 
        UIHeroManagement_Constellation constellation = UIFormManager.Instance.FindUIForm<UIHeroManagement_Constellation>("HeroManagement_Constellation");
        // The form must exist and be active in the hierarchy, so a form under an inactive parent
        // counts as closed.
        if (constellation != null && constellation.gameObject.activeInHierarchy)
        {
            // The result is written through LogError on every Verify call, whether true or false,
            // so each poll adds a log line.
            UnityEngine.Debug.LogError("State_OpenConstellation - true");

            return true;
        }

        UnityEngine.Debug.LogError("State_OpenConstellation - false");

        return false; 
    }

    public override string GetComment() { return MelreLix.StringBuilder.StringFormat(@"별자리UI 가 활성화 되어 있는지 체크"); }
}
