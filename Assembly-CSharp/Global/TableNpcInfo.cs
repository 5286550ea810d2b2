/*
 * Keeps the lobby NPC rows in a list in file order, so an NPC is reached by its position rather
 * than by an id.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The lobby NPCs (ndt/npcinfo), in table order.</summary>
public class TableNpcInfo : NrTSingleton<TableNpcInfo>
{
	bool _isLoaded = false;
	List<NrTableNpcInfo> _listTable = new List<NrTableNpcInfo>();

	private TableNpcInfo()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableNpcInfo kTable = new NrTableNpcInfo();
			kTable.SetData(row);
			// Every row is added; repeated rows are not filtered out.
			_listTable.Add(kTable);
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

	public int Get_NPCMaxCount()
	{
		return _listTable.Count;
	}

	public NrTableNpcInfo Get(int index)
	{
		// Returns null for any index below 0 or at or past Get_NPCMaxCount, which covers every
		// index while the list is empty.
		if (index < 0 || index >= _listTable.Count)
			return null;
		return _listTable[index];
	}
}
