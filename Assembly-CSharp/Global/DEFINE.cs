/// <summary>Parameters that the guild suppression screen sends and opens: its daily-battle type
/// (the guild raid's, eONEDAY_BATTLE_TYPE.eGUILD_RAID) and its help page (the guild's pages are 30x).</summary>
public static class DEFINE
{
	public enum ePARAM_TYPE
	{
		BattleOP_GuildSub = (int)Teldetec.COMMON.eONEDAY_BATTLE_TYPE.eGUILD_RAID,
		HelpTalk_GuildSub = 304,
	}
}
