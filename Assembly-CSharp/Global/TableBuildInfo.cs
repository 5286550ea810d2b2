/*
 * Reads the building table once, parsing rows inline in LoadTXT, and maps each building's unique
 * to its row for Get.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The lobby's buildings (ndt/buildinfo), by unique.</summary>
public class TableBuildInfo : NrTSingleton<TableBuildInfo>
{
	bool _isLoaded = false;
	Dictionary<int, NrTableBuildInfo> _dicTable = new Dictionary<int, NrTableBuildInfo>();

	private TableBuildInfo()
	{
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded)
			return;

		NDataReader dr = new NDataReader();
		dr.UseFileNameEncryption = true;
		// Both the file and its "[Table]" section must be found. Otherwise the dictionary stays
		// empty, yet the table still counts as loaded.
		if (dr.LoadFrom(dr.GetFileString(strRootPath + filepath.ToLower() + ".ndt")) && dr.BeginSection("[Table]"))
		{
			foreach (NDataReader.Row row in dr)
			{
				NrTableBuildInfo kTable = new NrTableBuildInfo();
				kTable.SetData(row);
				if (!_dicTable.ContainsKey(kTable.iUnique))
					_dicTable.Add(kTable.iUnique, kTable);
			}
		}
		_isLoaded = true;
	}

	public NrTableBuildInfo Get(int iUnique)
	{
		NrTableBuildInfo kTable;
		if (_dicTable.TryGetValue(iUnique, out kTable))
			return kTable;
		return null;
	}
}
