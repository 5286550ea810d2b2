using System;
using Teldetec.COMMON;

// The part of the player that holds the server's small per-user data that the other User parts keep up:
// option bits, item exchange counts, repeat battle rewards, condition bits and detail values.
public partial class User
{
    /// <summary>The bits of the option mask sub data (OPTIONMASK): costume parts hidden and auto battle/skill by content.</summary>
    [Flags]
    public enum OPTION_COSTUME_FLAG : long
    {
        CAP_OFF = 1L << 0,
        DRESS_OFF = 1L << 1,
        BATTLE_AUTO = 1L << 2,
        SKILL_AUTO = 1L << 3,
        BATTLE_AUTO_MAZE = 1L << 4,
        SKILL_AUTO_MAZE = 1L << 5,
        BATTLE_AUTO_PVP = 1L << 6,
        SKILL_AUTO_PVP = 1L << 7,
        BATTLE_AUTO_RAID = 1L << 8,
        SKILL_AUTO_RAID = 1L << 9,
        BATTLE_AUTO_GUILD_RAID = 1L << 10,
        SKILL_AUTO_GUILD_RAID = 1L << 11,
    }

    /// <summary>The tiers of a hero's constellation (clHeroConstellation.byTierCount).</summary>
    public const int MAX_HERO_STAR_INFO_COUNT = NrConstellationHelper.MAX_CONSTELLATION_HERO_COUNT;

    private ITEM_EXCHANGE_INFO[] m_ItemExchangeInfo = CreateArray<ITEM_EXCHANGE_INFO>(100);
    private BATTLE_REPEAT_REWARD_INFO[] m_BattleRepeatRewardInfo = CreateArray<BATTLE_REPEAT_REWARD_INFO>(100);
    private long m_i64ConditionAtb = 0;
    private long[] m_i64UserDetailValue = new long[2];
}
