using System.Collections.Generic;
using ValtaNix;
using foundation;
using Teldetec.COMMON;

/// <summary>The highest level a hero may reach, by its grade (ndt/char/hero_level_limit); a hero at it levels
/// no further until it is promoted.</summary>
public class TableHero_Level_Limit : NrTSingleton<TableHero_Level_Limit>
{
	bool _isLoaded = false;
	Dictionary<byte, NrTableHero_Level_Limit> _dicTable = new Dictionary<byte, NrTableHero_Level_Limit>();

	private TableHero_Level_Limit()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableHero_Level_Limit kTable = new NrTableHero_Level_Limit();
			kTable.SetData(row);
			if (!_dicTable.ContainsKey(kTable.byGrade))
				_dicTable.Add(kTable.byGrade, kTable);
		}
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded)
			return;

		NDataReader dr = new NDataReader();
		dr.UseFileNameEncryption = true;
		if (dr.LoadFrom(dr.GetFileString(strRootPath + filepath.ToLower() + ".ndt")))
			CommonParse(dr);

		_isLoaded = true;
	}

	/// <summary>The level limit of this grade (0 for a grade the table does not know).</summary>
	public short GetHero_Level_Limit(byte byGrade)
	{
		NrTableHero_Level_Limit kTable;
		return _dicTable.TryGetValue(byGrade, out kTable) ? kTable.i16LevelLimit : (short)0;
	}

	public bool IsMaxLevel(clHeroInfo kHeroInfo)
	{
		return kHeroInfo.GetLevel() >= GetHero_Level_Limit(kHeroInfo.GetGrade());
	}
}
