/*
 * Keeps the stone composition rows by item unique. LoadTXT fills the map once through CommonParse
 * and Add. Add can also be called on its own to put in or replace a row.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The stone composition table (ndt/item/material_composition), by the stone's item unique.</summary>
public class TableMaterial_Composition : NrTSingleton<TableMaterial_Composition>
{
	bool _isLoaded = false;
	Dictionary<int, NrTableMaterial_Composition> _dicTable = new Dictionary<int, NrTableMaterial_Composition>();

	private TableMaterial_Composition()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableMaterial_Composition kTable = new NrTableMaterial_Composition();
			kTable.SetData(row);
			Add(kTable);
		}
	}

	public void Add(NrTableMaterial_Composition kTable)
	{
		// This writes through the indexer, so a unique seen again replaces its earlier row. Here
		// the last row read wins, unlike the tables that keep the first.
		_dicTable[kTable.i32ItemUnique] = kTable;
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded)
			return;

		NDataReader dr = new NDataReader();
		dr.UseFileNameEncryption = true;
		if (dr.LoadFrom(dr.GetFileString(strRootPath + filepath.ToLower() + ".ndt")))
			CommonParse(dr);

		// This is set even after a failed read, so the file is not read again.
		_isLoaded = true;
	}

	public NrTableMaterial_Composition GetMaterial_Composition(int i32ItemUnique)
	{
		NrTableMaterial_Composition kTable;
		if (_dicTable.TryGetValue(i32ItemUnique, out kTable))
			return kTable;
		return null;
	}
}
