/*
 * Loads one hero status row per weapon type once and returns the row for a weapon type, or null.
 * The file read is <root><path in lower case>.ndt with file name encryption turned on.
 */
using System.Collections.Generic;
using Teldetec.COMMON;
using ValtaNix;
using foundation;

/// <summary>The leader hero choices by weapon type (ndt/char/hero_status).</summary>
public class TableHeroStatus : NrTSingleton<TableHeroStatus>
{
	bool _isLoaded = false;
	Dictionary<eWEAPON_TYPE, NrTableHeroStatus> _dicTable = new Dictionary<eWEAPON_TYPE, NrTableHeroStatus>();

	private TableHeroStatus()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableHeroStatus kTable = new NrTableHeroStatus();
			kTable.SetData(row);
			// The first row for a weapon type wins, and a later duplicate is ignored.
			if (!_dicTable.ContainsKey(kTable.eWeaponType))
				_dicTable.Add(kTable.eWeaponType, kTable);
		}
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded)
			return;

		NDataReader dr = new NDataReader();
		dr.UseFileNameEncryption = true;
		// If the file does not load, the table stays empty but is still marked loaded, so every
		// Get returns null.
		if (dr.LoadFrom(dr.GetFileString(strRootPath + filepath.ToLower() + ".ndt")))
			CommonParse(dr);

		_isLoaded = true;
	}

	public NrTableHeroStatus Get(eWEAPON_TYPE eWeaponType)
	{
		NrTableHeroStatus kTable;
		if (_dicTable.TryGetValue(eWeaponType, out kTable))
			return kTable;
		return null;
	}
}
