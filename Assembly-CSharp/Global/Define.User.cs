// The values of Define that the player's (User) code reads: the keys under which the hero lists keep their sort
// (PlayerPrefs) and how long a request waits for its answer before it may be sent again.
public static partial class Define
{
    public const float fRESPONSE_PROTOCOL_DELAY = 1f;

    public const string HERO_SORT_SQUAD_ADD = "HeroSortSquadAdd";
    public const string HERO_SORT_RAID_BOSS_ADD = "HeroSortRaidBossAdd";
    public const string HERO_SORT_UPGRADE_ADD = "HeroSortUpgradeAdd";
    public const string HERO_SORT_SKILL_ADD = "HeroSortSkillAdd";
    public const string HERO_SORT_BOSS_1ST = "HeroSortBoss1st";
    public const string HERO_SORT_BOSS_2ND = "HeroSortBoss2nd";
    public const string HERO_SORT_BOSS_3RD = "HeroSortBoss3rd";
    public const string HERO_SORT_DEPLOY_ADD_1 = "HeroSortDeployAdd1";
    public const string HERO_SORT_DEPLOY_ADD_2 = "HeroSortDeployAdd2";
    public const string HERO_SORT_DEPLOY_ADD_3 = "HeroSortDeployAdd3";
    public const string HERO_SORT_DEPLOY_ADD_4 = "HeroSortDeployAdd4";
    public const string HERO_SORT_DEPLOY_ADD_5 = "HeroSortDeployAdd5";
}
