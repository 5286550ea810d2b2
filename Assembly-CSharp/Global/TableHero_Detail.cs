/*
 * Loads the hero stat rows once into a two-level map, keyed first by char kind and then by grade.
 * Get walks both levels and returns null when either key is missing. Initialize does nothing and
 * always returns true.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The heroes' base stats (ndt/hero_detail), by char kind and grade.</summary>
public class TableHero_Detail : NrTSingleton<TableHero_Detail>
{
	bool _isLoaded = false;
	Dictionary<long, Dictionary<long, NrTableHero_Detail>> _dicTable = new Dictionary<long, Dictionary<long, NrTableHero_Detail>>();

	private TableHero_Detail()
	{
	}

	public bool Initialize()
	{
		return true;
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableHero_Detail kTable = new NrTableHero_Detail();
			kTable.SetData(row);
			Dictionary<long, NrTableHero_Detail> dicSub;
			// The inner map for a char kind is created on that kind's first row, so every kind
			// present holds at least one grade.
			if (!_dicTable.TryGetValue(kTable.i32CharKind, out dicSub))
			{
				dicSub = new Dictionary<long, NrTableHero_Detail>();
				_dicTable.Add(kTable.i32CharKind, dicSub);
			}
			// A repeated pair of kind and grade keeps the first row.
			if (!dicSub.ContainsKey(kTable.byGrade))
				dicSub.Add(kTable.byGrade, kTable);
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

	public NrTableHero_Detail Get(long i32CharKind, long byGrade)
	{
		Dictionary<long, NrTableHero_Detail> dicSub;
		NrTableHero_Detail kTable;
		// For a kind whose rows only have grades 1 and 2, Get(kind, 3) finds the kind's map but
		// still returns null.
		if (_dicTable.TryGetValue(i32CharKind, out dicSub) && dicSub.TryGetValue(byGrade, out kTable))
			return kTable;
		return null;
	}
}
