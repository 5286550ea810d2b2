using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The NPC guides (ndt/npc_guide): for a guide type and type, its steps by step number (from 1).</summary>
public class TableNpcGuide : NrTSingleton<TableNpcGuide>
{
	public enum eNpcGuide_Type
	{
		Lobby = 0,
		Max,
	}

	bool _isLoaded = false;
	Dictionary<long, Dictionary<int, NrTableNpcGuide>> _dicTable = new Dictionary<long, Dictionary<int, NrTableNpcGuide>>();

	private TableNpcGuide()
	{
	}

	static long MakeKey(eNpcGuide_Type guidetype, int type)
	{
		return ((long)guidetype << 32) | (uint)type;
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableNpcGuide kTable = new NrTableNpcGuide();
			kTable.SetData(row);

			long key = MakeKey(kTable.GuideType, kTable.Type);
			Dictionary<int, NrTableNpcGuide> dicStep;
			if (!_dicTable.TryGetValue(key, out dicStep))
			{
				dicStep = new Dictionary<int, NrTableNpcGuide>();
				_dicTable.Add(key, dicStep);
			}
			if (!dicStep.ContainsKey(kTable.Step))
				dicStep.Add(kTable.Step, kTable);
		}
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded)
			return;

		NDataReader dr = new NDataReader();
		if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
			CommonParse(dr);

		_isLoaded = true;
	}

	// The steps of this guide by step number, or null when the table has none.
	public Dictionary<int, NrTableNpcGuide> Get(eNpcGuide_Type guidetype, int type)
	{
		Dictionary<int, NrTableNpcGuide> dicStep;
		return _dicTable.TryGetValue(MakeKey(guidetype, type), out dicStep) ? dicStep : null;
	}
}
