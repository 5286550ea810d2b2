/// <summary>The sizes of a guild battle: the members picked to fight (GS_GUILD_BATTLE_START_REQ.MatchUserID)
/// and the match entries kept for a guild (GUILD_BATTLE_DATA.GuildBattleMatchData).</summary>
public enum eGuildBattleRank
{
	BestMemverMaxCount = 5,
	MaxCount = 30,
}
