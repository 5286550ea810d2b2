using Teldetec.COMMON;

// The guild raid form ("Guild_Raid"); the lobby closes it when a shortcut leaves the guild camp.
public class UIGuild_Raid : UIForm
{
    private const int TEAM_SLOT_MAX = 7;

    // Fight power of the team set for the guild raid (the heroes in its battle slots).
    public int MyTeamFightPower { get; private set; }

    public void BtnClick_Close()
    {
        Close();
    }

    // The team edit calls this when it returns here: sums the team as the hero inventory now holds it.
    public void UpdateMyTeamState()
    {
        MyTeamFightPower = 0;
        clHeroInfo heroInfo = new clHeroInfo();
        for (byte slot = 1; slot <= TEAM_SLOT_MAX; ++slot)
        {
            heroInfo.Init();
            if (User.Instance.HerosInvetory.GetHeroInfoByBattleSlot(eBattleStateType.eBattleStateType_GuildRaidBattle, slot, ref heroInfo))
                MyTeamFightPower += heroInfo.i32FightPower;
        }
    }
}
