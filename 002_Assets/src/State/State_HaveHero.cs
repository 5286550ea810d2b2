/// <summary>
/// State_HaveHero - 영웅 보유 여부 조건.
/// 
/// </summary>
public class State_HaveHero : EventTriggerSystem.State
{
    public int HeroUnique;
    /// <summary>
    /// Minimum count: Verify passes when the number of owned heroes with HeroUnique is at least
    /// this, so 0 passes for any non-negative count.
    /// </summary>
    public int HeroCount;

    public State_HaveHero() : base() { }

    public override void OnActive() { }
    public override bool Verify()
    {
        // HeroUnique is narrowed to short for the lookup.
        int haveCount = User.Instance.HerosInvetory.GetHeroCountByUnique((short)this.HeroUnique);
        if(this.HeroCount <= haveCount)
            return true;

        return false;
    }

    public override string GetComment() { return MelreLix.StringBuilder.StringFormat(@"{0} Hero 보유 갯수가 {1} 인지 여부", HeroUnique, HeroCount); }
}
