/*
 * Loads the use-item rows once into a map keyed by item unique and answers lookups from it.
 * LoadTXT must run first; before that, Get returns null for every unique.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The use items (ndt/item/item_use) by the item unique.</summary>
public class TableItem_UseItem : NrTSingleton<TableItem_UseItem>
{
	bool _isLoaded = false;
	Dictionary<int, NrTableItem_UseItem> _dicTable = new Dictionary<int, NrTableItem_UseItem>();

	private TableItem_UseItem()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableItem_UseItem kTable = new NrTableItem_UseItem();
			kTable.SetData(row);
			// When an item unique repeats, the first row is kept and later rows are dropped.
			if (!_dicTable.ContainsKey(kTable.i32ItemUnique))
				_dicTable.Add(kTable.i32ItemUnique, kTable);
		}
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded)
			return;

		NDataReader dr = new NDataReader();
		if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
			CommonParse(dr);

		// This is set even when the read fails, so a failed load is never retried and Get then
		// returns null for every unique.
		_isLoaded = true;
	}

	public NrTableItem_UseItem Get(int i32ItemUnique)
	{
		NrTableItem_UseItem kTable;
		return _dicTable.TryGetValue(i32ItemUnique, out kTable) ? kTable : null;
	}
}
