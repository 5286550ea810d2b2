/// <summary>
/// Trigger condition true when data for StrategyOption exists, its stored option matches, and its
/// level is at least Level, so Level 0 passes any matching entry. Missing data, or level 1 against
/// Level 2, gives false.
/// </summary>
public class State_Agit_Strategy : EventTriggerSystem.State
{
    public Teldetec.COMMON.eAGIT_STRATEGY_OPTION StrategyOption;
    public int Level = 0;

    public State_Agit_Strategy() : base() { }

    public override void OnActive() {}
    public override bool Verify()
    {
        Agit_Strategy_Data strategyData = User.Instance.GetAgitStrategyData((byte)StrategyOption);
        if (strategyData == null)
            return false;

        if(strategyData.byAgitStrategyOption != (byte)StrategyOption)
            return false;

        if(strategyData.byLevel < Level)
            return false;

        return true;
    }

    public override string GetComment() { return MelreLix.StringBuilder.StringFormat(@"Agit 전략 스킬 [{0}] Lv {1} 습득여부 확인", StrategyOption.ToString(), Level); }
}
