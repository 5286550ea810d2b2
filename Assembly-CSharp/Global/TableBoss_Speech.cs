/*
 * Loads the boss speech rows once and files each under its battle map and floor, packed into one
 * long key. Get uses that key to find the speech for a given map floor, or returns null.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The boss speeches (ndt/event/boss_speech) by battle map and floor.</summary>
public class TableBoss_Speech : NrTSingleton<TableBoss_Speech>
{
	bool _isLoaded = false;
	Dictionary<long, NrTableBoss_Speech> _dicTable = new Dictionary<long, NrTableBoss_Speech>();

	private TableBoss_Speech()
	{
	}

	static long Key(int i32BattleMapID, int i32FloorUnique)
	{
		// Map id fills the high 32 bits and the floor the low 32. The uint cast stops a negative
		// floor from sign-extending over the map bits. Map 5, floor 2 gives 5 × 2^32 + 2 =
		// 21474836482.
		return ((long)i32BattleMapID << 32) | (uint)i32FloorUnique;
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableBoss_Speech kTable = new NrTableBoss_Speech();
			kTable.SetData(row);
			long key = Key(kTable.BattleMapID, kTable.FloorUnique);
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

	public NrTableBoss_Speech Get(int i32BattleMapID, int i32FloorUnique)
	{
		NrTableBoss_Speech kTable;
		return _dicTable.TryGetValue(Key(i32BattleMapID, i32FloorUnique), out kTable) ? kTable : null;
	}
}
