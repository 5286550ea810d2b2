using foundation;

/// <summary>The guild's guide quests (ndt/guild_quest): the same rows and reads as the guide quests, in a table of
/// their own.</summary>
public class TableGuide_Guild_Quest : TableGuide_Quest
{
	public static new TableGuide_Guild_Quest Instance
	{
		get { return NrTSingleton<TableGuide_Guild_Quest>.Instance; }
	}

	private TableGuide_Guild_Quest()
	{
	}
}
