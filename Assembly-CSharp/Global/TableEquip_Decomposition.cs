/*
 * Loads the dismantle rows once into a dictionary keyed by evolution group and transcendence step.
 * Add stores a row, whether it came from the file through CommonParse or from another caller, and
 * GetEquip_Decomposition looks it up.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The equipment dismantle table (ndt/item/equip_decomposition), by evolution group and transcendence step.</summary>
public class TableEquip_Decomposition : NrTSingleton<TableEquip_Decomposition>
{
	bool _isLoaded = false;
	Dictionary<long, NrTableEquip_Decomposition> _dicTable = new Dictionary<long, NrTableEquip_Decomposition>();

	private TableEquip_Decomposition()
	{
	}

	static long Key(short i16EvolutionGroup, byte byTranscendenceStep)
	{
		// Group 7 at step 2 gives 7002. A byte step is at most 255, below the multiplier of 1000,
		// so no two pairs share a key.
		return (long)i16EvolutionGroup * 1000 + byTranscendenceStep;
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableEquip_Decomposition kTable = new NrTableEquip_Decomposition();
			kTable.SetData(row);
			Add(kTable);
		}
	}

	public void Add(NrTableEquip_Decomposition kTable)
	{
		// The indexer overwrites, so a later row for the same group and step replaces the earlier
		// one instead of being skipped.
		_dicTable[Key(kTable.i16EvolutionGroup, kTable.byTranscendenceStep)] = kTable;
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

	public NrTableEquip_Decomposition GetEquip_Decomposition(short i16EvolutionGroup, byte byTranscendenceStep)
	{
		NrTableEquip_Decomposition kTable;
		if (_dicTable.TryGetValue(Key(i16EvolutionGroup, byTranscendenceStep), out kTable))
			return kTable;
		return null;
	}
}
