/// <summary>Whether a guild battle match entry is in use (GUILD_BATTLE_MATCH_DATA.byIsUse).</summary>
public enum eGuildBattleMatchUseType
{
	NotUse = 0,
	Use = 1,
}
