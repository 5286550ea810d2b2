/*
 * Reads one guild class number from column 0 of a table row.
 */
using ValtaNix;

/// <summary>One guild class (ndt/guild/guild_class_info).</summary>
public class NrTableGuild_Class_Info
{
	public byte byGuildClass = 0;

	public void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, ref byGuildClass);
	}
}
