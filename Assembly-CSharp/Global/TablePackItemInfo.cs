/*
 * Gathers the pack item rows into one group per compose group code. One lookup by code then
 * returns the group holding every row that shares that code.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>What the packs give (ndt/item/packiteminfo), gathered by compose group.</summary>
public class TablePackItemInfo : NrTSingleton<TablePackItemInfo>
{
	bool _isLoaded = false;
	Dictionary<string, CGroupPackItemInfo> _dicTable = new Dictionary<string, CGroupPackItemInfo>();

	private TablePackItemInfo()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTablePackItemInfo kTable = new NrTablePackItemInfo();
			kTable.SetData(row);
			CGroupPackItemInfo kGroup;
			// The first row with a code creates its group. Every later row with the same code is
			// added to that group, with no duplicate check here.
			if (!_dicTable.TryGetValue(kTable.strCompose_Group_Code, out kGroup))
			{
				kGroup = new CGroupPackItemInfo();
				_dicTable.Add(kTable.strCompose_Group_Code, kGroup);
			}
			kGroup.Add(kTable);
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

	public CGroupPackItemInfo GetPackItemInfo(string strComposeGroupCode)
	{
		CGroupPackItemInfo kGroup;
		// Null is checked first because a Dictionary lookup with a null key throws.
		if (strComposeGroupCode == null)
			return null;
		// Returns null for an unknown code, or for every code before LoadTXT has run.
		return _dicTable.TryGetValue(strComposeGroupCode, out kGroup) ? kGroup : null;
	}
}
