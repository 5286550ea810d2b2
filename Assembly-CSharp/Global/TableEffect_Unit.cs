/*
 * Unlike the other tables, accepts several effect files. Each distinct root and lower-cased path
 * is read once, and the rows of all files merge into one dictionary by effect code that Get
 * searches.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The effects (ndt/effect_unit), by effect code.</summary>
public class TableEffect_Unit : NrTSingleton<TableEffect_Unit>
{
	HashSet<string> _loadedFiles = new HashSet<string>();	// each effect file adds its rows once
	Dictionary<string, NrTableEffect_Unit> _dicTable = new Dictionary<string, NrTableEffect_Unit>();

	private TableEffect_Unit()
	{
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		// The path is recorded before reading, so a file that fails to load is not tried again.
		if (!_loadedFiles.Add(strRootPath + filepath.ToLower()))
			return;

		NDataReader dr = new NDataReader();
		dr.UseFileNameEncryption = true;
		if (dr.LoadFrom(dr.GetFileString(strRootPath + filepath.ToLower() + ".ndt")) && dr.BeginSection("[Table]"))
		{
			foreach (NDataReader.Row row in dr)
			{
				NrTableEffect_Unit kTable = new NrTableEffect_Unit();
				kTable.SetData(row);
				// When two files share an effect code, the file loaded first keeps it.
				if (!_dicTable.ContainsKey(kTable.EffectCode))
					_dicTable.Add(kTable.EffectCode, kTable);
			}
		}
	}

	public NrTableEffect_Unit Get(string effectCode)
	{
		NrTableEffect_Unit kTable;
		if (effectCode != null && _dicTable.TryGetValue(effectCode, out kTable))
			return kTable;
		return null;
	}
}
