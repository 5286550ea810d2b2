/*
 * Loads, once, a map from achievement term to the building its shortcut opens. GetShortCutScene
 * answers eBuildingType.none for any term without a row. A row is stored only when both columns
 * parse. A later row for the same term overwrites the earlier one, so here the last row wins.
 */
using System.Collections.Generic;
using ValtaNix;
using Teldetec.COMMON;

/// <summary>The achievement info table (ndt/achieve_info): for each achievement term, the building the
/// achievement's shortcut leads to. Columns: term name, building type name.</summary>
public class TableAchieve_Info : foundation.NrTSingleton<TableAchieve_Info>
{
	private bool _isLoaded = false;
	private Dictionary<eACHIEVEMENT_TERM, Define.eBuildingType> _dicShortCut = new Dictionary<eACHIEVEMENT_TERM, Define.eBuildingType>();

	private TableAchieve_Info() {}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded == true)
			return;

		NDataReader dr = new NDataReader();
		if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr) && dr.BeginSection("[Table]"))
		{
			foreach (NDataReader.Row row in dr)
			{
				eACHIEVEMENT_TERM term = eACHIEVEMENT_TERM.MAX;
				Define.eBuildingType scene = Define.eBuildingType.none;
				if (row.GetColumn(0, ref term) && row.GetColumn(1, ref scene))
					_dicShortCut[term] = scene;
			}
		}

		// Set even when the file cannot be read, so later calls do nothing.
		_isLoaded = true;
	}

	public Define.eBuildingType GetShortCutScene(eACHIEVEMENT_TERM term)
	{
		Define.eBuildingType scene;
		if (_dicShortCut.TryGetValue(term, out scene))
			return scene;
		return Define.eBuildingType.none;
	}
}
