/*
 * Loads the hero acquisition shortcut rows once into a map keyed by the GET_HERO number and
 * returns the row for that number, or null.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The places where heroes are got (ndt/hero_get_shortcut), by a hero's GET_HERO number.</summary>
public class TableHero_Get_ShortCut : NrTSingleton<TableHero_Get_ShortCut>
{
	bool _isLoaded = false;
	Dictionary<int, NrTableHero_Get_ShortCut> _dicTable = new Dictionary<int, NrTableHero_Get_ShortCut>();

	private TableHero_Get_ShortCut()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableHero_Get_ShortCut kTable = new NrTableHero_Get_ShortCut();
			kTable.SetData(row);
			// The first row for a number is kept, and duplicates later in the file are ignored.
			if (!_dicTable.ContainsKey(kTable.i32GetHero))
				_dicTable.Add(kTable.i32GetHero, kTable);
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

		// This is set even when the file failed to load, so later LoadTXT calls do not retry and
		// lookups return null.
		_isLoaded = true;
	}

	public NrTableHero_Get_ShortCut GetShortCut(int i32GetHero)
	{
		NrTableHero_Get_ShortCut kTable;
		return _dicTable.TryGetValue(i32GetHero, out kTable) ? kTable : null;
	}
}
