/*
 * Loads the episode item rows once and indexes them by the row's i64MakeGroup value. Get takes
 * that group and returns the row or null.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The item groups that battles drop (ndt/episode_item), by group.</summary>
public class TableEpisode_Item : NrTSingleton<TableEpisode_Item>
{
	bool _isLoaded = false;
	Dictionary<long, NrTableEpisode_Item> _dicTable = new Dictionary<long, NrTableEpisode_Item>();

	private TableEpisode_Item()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableEpisode_Item kTable = new NrTableEpisode_Item();
			kTable.SetData(row);
			// Only the first row of a group is stored; later rows with the same group are dropped.
			if (!_dicTable.ContainsKey(kTable.i64MakeGroup))
				_dicTable.Add(kTable.i64MakeGroup, kTable);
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

		// Set even on a failed read, so the table is not loaded twice.
		_isLoaded = true;
	}

	public NrTableEpisode_Item Get(long i64ItemGroup)
	{
		NrTableEpisode_Item kTable;
		return _dicTable.TryGetValue(i64ItemGroup, out kTable) ? kTable : null;
	}
}
