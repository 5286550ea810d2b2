/*
 * Loads the guild class rows once into a map keyed by the class byte and answers single lookups,
 * returning null for an unknown class. The loaded flag is set even when the read fails, so LoadTXT
 * does not run a second time.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The guild classes (ndt/guild/guild_class_info) by class.</summary>
public class TableGuild_Class_Info : NrTSingleton<TableGuild_Class_Info>
{
	bool _isLoaded = false;
	Dictionary<byte, NrTableGuild_Class_Info> _dicTable = new Dictionary<byte, NrTableGuild_Class_Info>();

	private TableGuild_Class_Info()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableGuild_Class_Info kTable = new NrTableGuild_Class_Info();
			kTable.SetData(row);
			// Only the first row for a class is kept, and later rows with the same class are
			// dropped.
			if (!_dicTable.ContainsKey(kTable.byGuildClass))
				_dicTable.Add(kTable.byGuildClass, kTable);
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

	public NrTableGuild_Class_Info Get(byte byGuildClass)
	{
		NrTableGuild_Class_Info kTable;
		return _dicTable.TryGetValue(byGuildClass, out kTable) ? kTable : null;
	}
}
