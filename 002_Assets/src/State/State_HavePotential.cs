/// <summary>
/// State_HavePotential - 잠재력을 보유하고 있는가?
/// 
/// </summary>
public class State_HavePotential : EventTriggerSystem.State
{
    /// <summary>
    /// Expected answer: true passes when Tutorial_HavePotential reports a hero with potential, and
    /// false passes when it reports none.
    /// </summary>
    public bool HavePotential = true;

    public State_HavePotential() : base() { }

    public override void OnActive() { }
    public override bool Verify()
    {
        // Returning HavePotential or its negation amounts to testing whether the two booleans are
        // equal.
        bool bHave = User.Instance.HerosInvetory.Tutorial_HavePotential();
        if (bHave)
            return HavePotential;
        else
            return !HavePotential;
    }

    public override string GetComment() { return MelreLix.StringBuilder.StringFormat(@"잠재력을 가지고 있는 영웅이 있는지 체크"); }
}
