/*
 * Loads the bullet table once into a dictionary keyed by bullet unique. CommonParse fills it from
 * the "[Table]" section, and Get returns the row or null.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The shots of ranged characters (ndt/bulletinfo), by bullet unique.</summary>
public class TableBulletInfo : NrTSingleton<TableBulletInfo>
{
	bool _isLoaded = false;
	Dictionary<long, NrTableBulletInfo> _dicTable = new Dictionary<long, NrTableBulletInfo>();

	private TableBulletInfo()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableBulletInfo kTable = new NrTableBulletInfo();
			kTable.SetData(row);
			// A repeated unique keeps its first row; the later one is ignored.
			if (!_dicTable.ContainsKey(kTable.siUnique))
				_dicTable.Add(kTable.siUnique, kTable);
		}
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded)
			return;

		NDataReader dr = new NDataReader();
		dr.UseFileNameEncryption = true;
		// The path is the root, then the lower-cased file path, then ".ndt": "Data/" plus
		// "NDT/BulletInfo" opens "Data/ndt/bulletinfo.ndt".
		if (dr.LoadFrom(dr.GetFileString(strRootPath + filepath.ToLower() + ".ndt")))
			CommonParse(dr);

		_isLoaded = true;
	}

	public NrTableBulletInfo Get(long siUnique)
	{
		NrTableBulletInfo kTable;
		if (_dicTable.TryGetValue(siUnique, out kTable))
			return kTable;
		return null;
	}
}
