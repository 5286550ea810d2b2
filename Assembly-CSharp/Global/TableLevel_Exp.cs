using System.Collections.Generic;
using ValtaNix;
using foundation;
using Teldetec.COMMON;

/// <summary>The hero levels (ndt/level_exp) by level: which level a hero's total exp gives, held under the
/// level limit of the hero's grade (TableHero_Level_Limit).</summary>
public class TableLevel_Exp : NrTSingleton<TableLevel_Exp>
{
	bool _isLoaded = false;
	SortedDictionary<short, NrTableLevel_Exp> _dicTable = new SortedDictionary<short, NrTableLevel_Exp>();

	private TableLevel_Exp()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableLevel_Exp kTable = new NrTableLevel_Exp();
			kTable.SetData(row);
			if (!_dicTable.ContainsKey(kTable.Level))
				_dicTable.Add(kTable.Level, kTable);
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

	public NrTableLevel_Exp Get(short i16Level)
	{
		NrTableLevel_Exp kTable;
		return _dicTable.TryGetValue(i16Level, out kTable) ? kTable : null;
	}

	/// <summary>The highest level whose exp the hero has reached, no higher than the limit of its grade.</summary>
	public short GetLevelByExp(long i64Exp, byte byGrade)
	{
		short i16MaxLevel = NrTSingleton<TableHero_Level_Limit>.Instance.GetHero_Level_Limit(byGrade);
		short i16Level = 1;
		foreach (NrTableLevel_Exp kTable in _dicTable.Values)
		{
			if (kTable.EXP > i64Exp || kTable.Level > i16MaxLevel)
				break;
			i16Level = kTable.Level;
		}
		return i16Level;
	}

	/// <summary>The level by exp of a hero of this char kind (its grade from the character table).</summary>
	public short GetLevelByKindExp(int i32CharKind, long i64Exp)
	{
		NrTableCharInfo kCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(i32CharKind);
		return GetLevelByExp(i64Exp, kCharInfo != null ? kCharInfo.iGrade : (byte)0);
	}

	/// <summary>How far the hero is from its level to the next one (0..1); 1 at the level limit of its grade.</summary>
	public float GetExpRate(clHeroInfo kHeroInfo)
	{
		short i16Level = kHeroInfo.GetLevel();
		if (i16Level >= NrTSingleton<TableHero_Level_Limit>.Instance.GetHero_Level_Limit(kHeroInfo.GetGrade()))
			return 1f;

		NrTableLevel_Exp kCur = Get(i16Level);
		NrTableLevel_Exp kNext = Get((short)(i16Level + 1));
		if (kCur == null || kNext == null || kNext.EXP <= kCur.EXP)
			return 0f;

		return (float)(kHeroInfo.Exp - kCur.EXP) / (float)(kNext.EXP - kCur.EXP);
	}
}
