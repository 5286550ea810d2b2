/*
 * Loads the agit research rows once and looks them up by research unique. LoadTXT reads root plus
 * lower-cased path plus ".ndt", with file name encryption on, and passes it to CommonParse.
 * CommonParse keeps the first row for each research. GetAgit_Research_Info returns null for a
 * research with no row.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The agit researches (ndt/agit/agit_research_info) by research unique.</summary>
public class TableAgit_Research_Info : NrTSingleton<TableAgit_Research_Info>
{
	bool _isLoaded = false;
	Dictionary<short, NrTableAgit_Research_Info> _dicTable = new Dictionary<short, NrTableAgit_Research_Info>();

	private TableAgit_Research_Info()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableAgit_Research_Info kTable = new NrTableAgit_Research_Info();
			kTable.SetData(row);
			if (!_dicTable.ContainsKey(kTable.i16Research))
				_dicTable.Add(kTable.i16Research, kTable);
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

		// Set even when LoadFrom fails, so the load is not retried.
		_isLoaded = true;
	}

	public NrTableAgit_Research_Info GetAgit_Research_Info(short i16Research)
	{
		NrTableAgit_Research_Info kTable;
		return _dicTable.TryGetValue(i16Research, out kTable) ? kTable : null;
	}
}
