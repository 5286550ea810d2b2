/*
 * Loads root animation rows once under a string key made of the root animation key and the
 * lower-cased animation name. Get rebuilds that key to find a row.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The root motions of the animations (ndt/char_root_ani), by root animation key and animation name.</summary>
public class TableCharRootAni : NrTSingleton<TableCharRootAni>
{
	bool _isLoaded = false;
	Dictionary<string, NrTableCharRootAni> _dicTable = new Dictionary<string, NrTableCharRootAni>();

	private TableCharRootAni()
	{
	}

	static string MakeKey(int siRootAniKey, string strAniName)
	{
		// Root key 4 with name "Attack01" gives "4_attack01", and a null name becomes "4_".
		// Lower-casing makes the name part of the lookup case-insensitive.
		return siRootAniKey.ToString() + "_" + (strAniName ?? string.Empty).ToLower();
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableCharRootAni kTable = new NrTableCharRootAni();
			kTable.SetData(row);
			string key = MakeKey(kTable.siRootAniKey, kTable.strAniName);
			// The first row of a key is kept and later ones are dropped.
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

	public NrTableCharRootAni Get(int siRootAniKey, string strAniName)
	{
		NrTableCharRootAni kTable;
		if (_dicTable.TryGetValue(MakeKey(siRootAniKey, strAniName), out kTable))
			return kTable;
		return null;
	}
}
