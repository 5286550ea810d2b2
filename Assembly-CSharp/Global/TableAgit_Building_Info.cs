/*
 * Loads the agit building rows once and looks them up by building type. LoadTXT opens the file
 * itself, as root plus lower-cased path plus ".ndt", with file name encryption switched on.
 * CommonParse keeps the first row for each type. GetAgit_Building_Info returns null for a type
 * with no row.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The agit buildings (ndt/agit/agit_building_info) by building type.</summary>
public class TableAgit_Building_Info : NrTSingleton<TableAgit_Building_Info>
{
	bool _isLoaded = false;
	Dictionary<byte, NrTableAgit_Building_Info> _dicTable = new Dictionary<byte, NrTableAgit_Building_Info>();

	private TableAgit_Building_Info()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableAgit_Building_Info kTable = new NrTableAgit_Building_Info();
			kTable.SetData(row);
			if (!_dicTable.ContainsKey(kTable.byBuildingType))
				_dicTable.Add(kTable.byBuildingType, kTable);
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

		// Set even when LoadFrom fails, so a failed load is not retried.
		_isLoaded = true;
	}

	public NrTableAgit_Building_Info GetAgit_Building_Info(byte byBuildingType)
	{
		NrTableAgit_Building_Info kTable;
		return _dicTable.TryGetValue(byBuildingType, out kTable) ? kTable : null;
	}
}
