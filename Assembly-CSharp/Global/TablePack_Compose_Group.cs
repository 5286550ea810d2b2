/*
 * Loads the pack group rows once, keyed by the pack group code string. GetPack_Compose_Group
 * returns the row for a code, or null.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The pack groups (ndt/item/pack_compose_group_info) by pack group code.</summary>
public class TablePack_Compose_Group : NrTSingleton<TablePack_Compose_Group>
{
	bool _isLoaded = false;
	Dictionary<string, NrTablePack_Compose_Group> _dicTable = new Dictionary<string, NrTablePack_Compose_Group>();

	private TablePack_Compose_Group()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTablePack_Compose_Group kTable = new NrTablePack_Compose_Group();
			kTable.SetData(row);
			// Codes must match exactly, including case. When a code repeats, its first row is
			// kept.
			if (!_dicTable.ContainsKey(kTable.strPack_Group_Code))
				_dicTable.Add(kTable.strPack_Group_Code, kTable);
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

		// This is set even when the read fails, so the file is not read again and every lookup
		// then returns null.
		_isLoaded = true;
	}

	public NrTablePack_Compose_Group GetPack_Compose_Group(string strPackGroupCode)
	{
		NrTablePack_Compose_Group kTable;
		// Guards against a null key, which a Dictionary lookup would reject with an exception.
		if (strPackGroupCode == null)
			return null;
		return _dicTable.TryGetValue(strPackGroupCode, out kTable) ? kTable : null;
	}
}
