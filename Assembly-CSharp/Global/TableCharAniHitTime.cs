/*
 * Loads the hit time rows once and keeps one object per character key. Get returns that object by
 * exact, case-sensitive key.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The animation hit times (ndt/char_hittime), by character key.</summary>
public class TableCharAniHitTime : NrTSingleton<TableCharAniHitTime>
{
	bool _isLoaded = false;
	Dictionary<string, NrTableCharAniHitTime> _dicTable = new Dictionary<string, NrTableCharAniHitTime>();

	private TableCharAniHitTime()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableCharAniHitTime kRow = new NrTableCharAniHitTime();
			kRow.SetData(row);
			NrTableCharAniHitTime kTable;
			// A repeated key does not add a new entry. The stored object is filled again from the
			// new row, so the last row's values win while callers keep the same instance.
			if (_dicTable.TryGetValue(kRow.charKey, out kTable))
				kTable.SetData(row);
			else
				_dicTable.Add(kRow.charKey, kRow);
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

	public NrTableCharAniHitTime Get(string charKey)
	{
		NrTableCharAniHitTime kTable;
		// A null key returns null instead of reaching the dictionary, which would throw on it.
		if (charKey != null && _dicTable.TryGetValue(charKey, out kTable))
			return kTable;
		return null;
	}
}
