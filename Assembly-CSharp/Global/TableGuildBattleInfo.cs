/*
 * Loads the guild battle rows once into a map keyed by stage index and answers lookups by that
 * index. LoadTXT reads the [Table] section through MonoPatch.Helper_TxtToGameData and sets the
 * loaded flag even when that read fails, so later calls return at once and do not retry.
 */
using System.Collections.Generic;
using ValtaNix;

/// <summary>The guild battles (ndt/battle/guild_battle_info), keyed by the stage index of battle_info.
/// Columns: stage index, battle index, recommended battle power, shown drop items (';' separated).</summary>
public class TableGuildBattleInfo : foundation.NrTSingleton<TableGuildBattleInfo>
{
	private bool _isLoaded = false;
	private Dictionary<short, NrTableGuildBattleInfo> _dicGuildBattle = new Dictionary<short, NrTableGuildBattleInfo>();

	private TableGuildBattleInfo() {}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded == true)
			return;

		NDataReader dr = new NDataReader();
		if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr) && dr.BeginSection("[Table]"))
		{
			foreach (NDataReader.Row row in dr)
			{
				NrTableGuildBattleInfo info = new NrTableGuildBattleInfo();
				string strTemp = string.Empty;
				// A row whose stage index column cannot be read is skipped entirely.
				if (!row.GetColumn(0, ref info.i16Index))
					continue;
				row.GetColumn(1, ref info.i16BattleIndex);
				row.GetColumn(2, ref info.i32Recommend_Battlepower);
				if (row.GetColumn(3, ref strTemp))
				{
					foreach (string part in strTemp.Split(';'))
					{
						long value;
						// Pieces that do not parse, or that are zero or negative, are dropped, so
						// "0;1001; x" keeps only 1001.
						if (long.TryParse(part.Trim(), out value) && value > 0)
							info.DropShowItemList.Add(value);
					}
				}
				// A later row with the same stage index replaces the earlier one.
				_dicGuildBattle[info.i16Index] = info;
			}
		}

		_isLoaded = true;
	}

	public NrTableGuildBattleInfo Get_TableGuildBattleInfo(short i16Index)
	{
		NrTableGuildBattleInfo info;
		if (_dicGuildBattle.TryGetValue(i16Index, out info))
			return info;
		return null;
	}
}
