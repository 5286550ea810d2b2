/*
 * Loads combination skill rows once and files each under its main and sub weapon type, packed into
 * one long. Get uses that key to find the skill for a weapon pair, or returns null.
 */
using System.Collections.Generic;
using Teldetec.COMMON;
using ValtaNix;
using foundation;

/// <summary>The combination skills (ndt/combination_skill), by main and sub weapon type.</summary>
public class TableCombination_Skill : NrTSingleton<TableCombination_Skill>
{
	bool _isLoaded = false;
	Dictionary<long, NrTableCombination_Skill> _dicTable = new Dictionary<long, NrTableCombination_Skill>();

	private TableCombination_Skill()
	{
	}

	static long MakeKey(eWEAPON_TYPE mainType, eWEAPON_TYPE subType)
	{
		// The main type is shifted 16 bits left and the sub type sits in the low bits: enum values
		// 2 and 3 give 131075. The order matters, so main 3 with sub 2 gives a different key,
		// 196610.
		return ((long)mainType << 16) | (long)subType;
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableCombination_Skill kTable = new NrTableCombination_Skill();
			kTable.SetData(row);
			long key = MakeKey(kTable.eMainType, kTable.eSubType);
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

	public NrTableCombination_Skill Get(eWEAPON_TYPE mainType, eWEAPON_TYPE subType)
	{
		NrTableCombination_Skill kTable;
		if (_dicTable.TryGetValue(MakeKey(mainType, subType), out kTable))
			return kTable;
		return null;
	}
}
