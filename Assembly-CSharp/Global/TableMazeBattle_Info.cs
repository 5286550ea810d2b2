/*
 * Loads the maze battle floors once, keyed by floor id. It answers lookups by floor and reports
 * how many floors there are.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The maze battle floors (ndt/battle/maze_battle/maze_battle_info), by floor.</summary>
public class TableMazeBattle_Info : NrTSingleton<TableMazeBattle_Info>
{
	bool _isLoaded = false;
	Dictionary<int, NrTableMazeBattle_Info> _dicTable = new Dictionary<int, NrTableMazeBattle_Info>();

	private TableMazeBattle_Info()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableMazeBattle_Info kTable = new NrTableMazeBattle_Info();
			kTable.SetData(row);
			// When a floor id is given twice, its first row is kept, so duplicates don't add to
			// the count.
			if (!_dicTable.ContainsKey(kTable.i32FloorID))
				_dicTable.Add(kTable.i32FloorID, kTable);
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

		// This is set even when the file cannot be read. The table then stays empty, lookups
		// return null and the count is 0.
		_isLoaded = true;
	}

	public NrTableMazeBattle_Info GetMazeBattle_Info(int i32FloorID)
	{
		NrTableMazeBattle_Info info;
		if (_dicTable.TryGetValue(i32FloorID, out info))
			return info;
		return null;
	}

	/// <summary>
	/// This counts the distinct floor ids loaded. It equals the highest floor id only when the ids
	/// run from 1 upward with no gaps.
	/// </summary>
	public int GetMazeBattleCount()
	{
		return _dicTable.Count;
	}
}
