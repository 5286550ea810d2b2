/*
 * Loads the scenario battle repeat reward rows once and looks them up by repeat group index.
 * LoadTXT reads root plus lower-cased path plus ".ndt", with file name encryption on. CommonParse
 * keeps only the first row for each group. A group with no row gives null.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The repeat rewards of the scenario battles (ndt/item/battle_repeat_reward_info), by repeat group.</summary>
public class TableBattle_Repeat_Reward_Info : NrTSingleton<TableBattle_Repeat_Reward_Info>
{
	bool _isLoaded = false;
	Dictionary<short, NrTableBattle_Repeat_Reward_Info> _dicTable = new Dictionary<short, NrTableBattle_Repeat_Reward_Info>();

	private TableBattle_Repeat_Reward_Info()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableBattle_Repeat_Reward_Info kTable = new NrTableBattle_Repeat_Reward_Info();
			kTable.SetData(row);
			if (!_dicTable.ContainsKey(kTable.i16Repeat_Group_Index))
				_dicTable.Add(kTable.i16Repeat_Group_Index, kTable);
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

		// Set even when LoadFrom fails, so a failed load is never retried.
		_isLoaded = true;
	}

	/// <summary>
	/// Looks up the row for a repeat group index, and returns null when no row has it.
	/// </summary>
	public NrTableBattle_Repeat_Reward_Info GetScenario_Rank_Reward_Info(short i16RepeatGroupIndex)
	{
		NrTableBattle_Repeat_Reward_Info kTable;
		return _dicTable.TryGetValue(i16RepeatGroupIndex, out kTable) ? kTable : null;
	}
}
