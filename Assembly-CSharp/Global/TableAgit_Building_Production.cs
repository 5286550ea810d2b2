/*
 * Shared loading and lookup for the agit resource building tables, which differ only in their row
 * type TRow. T is the concrete table, handed on to NrTSingleton. Each subclass exposes the
 * protected Get through its own named method.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The levels of an agit resource building table by building type and level.</summary>
public class TableAgit_Building_Production<T, TRow> : NrTSingleton<T>
	where T : class
	where TRow : NrTableAgit_Building_Production, new()
{
	bool _isLoaded = false;
	Dictionary<int, TRow> _dicTable = new Dictionary<int, TRow>();

	protected TableAgit_Building_Production()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			TRow kTable = new TRow();
			kTable.SetData(row);
			// Building type goes in the high byte and level in the low byte. For example, type 2
			// and level 5 give (2 << 8) | 5 = 517. The first row for a key is kept.
			int key = (kTable.byBuildingType << 8) | kTable.byLevel;
			if (!_dicTable.ContainsKey(key))
				_dicTable.Add(key, kTable);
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

	protected TRow Get(byte byBuildingType, byte byLevel)
	{
		TRow kTable;
		// Builds the key the same way CommonParse does, so the two must stay in step.
		return _dicTable.TryGetValue((byBuildingType << 8) | byLevel, out kTable) ? kTable : null;
	}
}
