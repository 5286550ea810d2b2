/*
 * Reads the weapon change table once from an .ndt file and keeps one row per item grade: LoadTXT
 * feeds the rows of the "[Table]" section through CommonParse into Add, and GetWeaponChange looks
 * a grade up, giving null when it is absent.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The weapon change cost table (ndt/item/weapon_change), by the weapon's grade.</summary>
public class TableWeaponChange : NrTSingleton<TableWeaponChange>
{
	bool _isLoaded = false;
	Dictionary<byte, NrTableWeaponChange> _dicTable = new Dictionary<byte, NrTableWeaponChange>();

	private TableWeaponChange()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableWeaponChange kTable = new NrTableWeaponChange();
			kTable.SetData(row);
			Add(kTable);
		}
	}

	public void Add(NrTableWeaponChange kTable)
	{
		// A later row with the same grade replaces the earlier one.
		_dicTable[kTable.byItemGrade] = kTable;
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded)
			return;

		NDataReader dr = new NDataReader();
		dr.UseFileNameEncryption = true;
		if (dr.LoadFrom(dr.GetFileString(strRootPath + filepath.ToLower() + ".ndt")))
			CommonParse(dr);

		// Set even when the file failed to load, so no later call tries again.
		_isLoaded = true;
	}

	public NrTableWeaponChange GetWeaponChange(byte byItemGrade)
	{
		NrTableWeaponChange kTable;
		if (_dicTable.TryGetValue(byItemGrade, out kTable))
			return kTable;
		return null;
	}
}
