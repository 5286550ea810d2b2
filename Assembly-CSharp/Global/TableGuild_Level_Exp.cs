using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The guild levels (ndt/guild/guild_level_exp) by level.</summary>
public class TableGuild_Level_Exp : NrTSingleton<TableGuild_Level_Exp>
{
	bool _isLoaded = false;
	Dictionary<byte, NrTableGuild_Level_Exp> _dicTable = new Dictionary<byte, NrTableGuild_Level_Exp>();

	private TableGuild_Level_Exp()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableGuild_Level_Exp kTable = new NrTableGuild_Level_Exp();
			kTable.SetData(row);
			if (!_dicTable.ContainsKey(kTable.byGuildLevel))
				_dicTable.Add(kTable.byGuildLevel, kTable);
		}
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded)
			return;

		// the same reading as MonoPatch.Helper_TxtToGameData: <root><path in lower case>.ndt
		NDataReader dr = new NDataReader();
		dr.UseFileNameEncryption = true;
		if (dr.LoadFrom(dr.GetFileString(strRootPath + filepath.ToLower() + ".ndt")))
			CommonParse(dr);

		_isLoaded = true;
	}

	public NrTableGuild_Level_Exp GetGuild_Level_Exp(byte byGuildLevel)
	{
		NrTableGuild_Level_Exp kTable;
		return _dicTable.TryGetValue(byGuildLevel, out kTable) ? kTable : null;
	}

	/// <summary>How many members a guild of this level holds (0 for a level the table does not know).</summary>
	public int GetGuildMemberByLevel(byte byGuildLevel)
	{
		NrTableGuild_Level_Exp kTable = GetGuild_Level_Exp(byGuildLevel);
		return kTable != null ? kTable.i32GuildMember : 0;
	}
}
