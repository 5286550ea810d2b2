/*
 * Loads the achievement rows once and looks them up by achievement unique. LoadTXT reads the file
 * through MonoPatch.Helper_TxtToGameData and passes it to CommonParse. CommonParse lets each row
 * fill itself through SetData and keeps only the first row for each unique. Get returns null for a
 * unique with no row.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The achievements (ndt/achievement_info) by the achievement unique.</summary>
public class TableAchievement_Info : NrTSingleton<TableAchievement_Info>
{
	bool _isLoaded = false;
	Dictionary<int, NrTableAchievement_Info> _dicTable = new Dictionary<int, NrTableAchievement_Info>();

	private TableAchievement_Info()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableAchievement_Info kTable = new NrTableAchievement_Info();
			kTable.SetData(row);
			if (!_dicTable.ContainsKey(kTable.i32AchievementUnique))
				_dicTable.Add(kTable.i32AchievementUnique, kTable);
		}
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded)
			return;

		NDataReader dr = new NDataReader();
		if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
			CommonParse(dr);

		// Set even when reading fails, so the load is never retried.
		_isLoaded = true;
	}

	public NrTableAchievement_Info Get(int i32AchievementUnique)
	{
		NrTableAchievement_Info kTable;
		return _dicTable.TryGetValue(i32AchievementUnique, out kTable) ? kTable : null;
	}
}
