/*
 * Loads the agit strategy rows once and looks them up by strategy option and level. LoadTXT reads
 * the encrypted-name ".ndt" file. CommonParse keeps the first row for each key, and a missing pair
 * gives null.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The agit strategies (ndt/agit/agit_strategy_info) by strategy option and level.</summary>
public class TableAgit_Strategy_Info : NrTSingleton<TableAgit_Strategy_Info>
{
	bool _isLoaded = false;
	Dictionary<int, NrTableAgit_Strategy_Info> _dicTable = new Dictionary<int, NrTableAgit_Strategy_Info>();

	private TableAgit_Strategy_Info()
	{
	}

	/// <summary>
	/// Option goes in the high byte and level in the low byte, so every pair gets a distinct key.
	/// For example, option 4 and level 2 give 1024 + 2 = 1026.
	/// </summary>
	static int Key(byte byAgitStrategyOption, byte byLevel)
	{
		return (byAgitStrategyOption << 8) | byLevel;
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableAgit_Strategy_Info kTable = new NrTableAgit_Strategy_Info();
			kTable.SetData(row);
			// The same Key is used in GetAgit_Strategy_Info, so loading and lookup agree.
			int key = Key(kTable.byAgitStrategyOption, kTable.byLevel);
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

		// Set even when LoadFrom fails, so the load is not retried.
		_isLoaded = true;
	}

	public NrTableAgit_Strategy_Info GetAgit_Strategy_Info(byte byAgitStrategyOption, byte byLevel)
	{
		NrTableAgit_Strategy_Info kTable;
		return _dicTable.TryGetValue(Key(byAgitStrategyOption, byLevel), out kTable) ? kTable : null;
	}
}
