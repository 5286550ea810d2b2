/*
 * Groups the animation rows by character key: each row adds one named animation with its time to
 * the entry for its key, which is created on first sight. Keys are lower-cased both when stored
 * and when looked up, so Get ignores case.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The characters' animations (ndt/charaniinfo): rows "char key, animation name, seconds", by char key.</summary>
public class TableCharAniInfo : NrTSingleton<TableCharAniInfo>
{
	bool _isLoaded = false;
	Dictionary<string, NrTableCharAniInfo> _dicTable = new Dictionary<string, NrTableCharAniInfo>();

	private TableCharAniInfo()
	{
	}

	public bool Initialize()
	{
		return true;
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			string charKey = string.Empty;
			string aniName = string.Empty;
			float fTime = 0f;
			row.GetColumn(0, ref charKey);
			row.GetColumn(1, ref aniName);
			row.GetColumn(2, ref fTime);

			NrTableCharAniInfo kTable;
			// Rows for "Hero" and "hero" land in one entry, and its charKey keeps the spelling of
			// the first row seen.
			if (!_dicTable.TryGetValue(charKey.ToLower(), out kTable))
			{
				kTable = new NrTableCharAniInfo();
				kTable.charKey = charKey;
				_dicTable.Add(charKey.ToLower(), kTable);
			}
			// Every row is appended, so an animation name listed twice is passed to AddAnimation
			// twice.
			kTable.AddAnimation(aniName, fTime);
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

	public NrTableCharAniInfo Get(string charKey)
	{
		NrTableCharAniInfo kTable;
		if (charKey != null && _dicTable.TryGetValue(charKey.ToLower(), out kTable))
			return kTable;
		return null;
	}
}
