using ValtaNix;

/// <summary>One guild level (ndt/guild/guild_level_exp): the guild exp it starts at and how many members it holds.</summary>
public class NrTableGuild_Level_Exp
{
	public byte  byGuildLevel = 0;
	public long  i64GuildExp = 0;
	public int   i32GuildMember = 0;

	public void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, ref byGuildLevel);
		row.GetColumn(1, ref i64GuildExp);
		row.GetColumn(2, ref i32GuildMember);
	}
}
