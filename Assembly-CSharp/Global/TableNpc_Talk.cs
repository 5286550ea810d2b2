using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>What the NPCs of the buildings say (ndt/npc_talk), by NPC and condition.</summary>
public class TableNpc_Talk : NrTSingleton<TableNpc_Talk>
{
	bool _isLoaded = false;
	Dictionary<int, List<NrTableNpc_Talk>> _dicTable = new Dictionary<int, List<NrTableNpc_Talk>>();

	private TableNpc_Talk()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableNpc_Talk kTable = new NrTableNpc_Talk();
			kTable.SetData(row);
			List<NrTableNpc_Talk> list;
			if (!_dicTable.TryGetValue(kTable.i32NPCIndex, out list))
			{
				list = new List<NrTableNpc_Talk>();
				_dicTable.Add(kTable.i32NPCIndex, list);
			}
			list.Add(kTable);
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

		_isLoaded = true;
	}

	// The NPC's everyday line.
	public NrTableNpc_Talk Get(int i32NPCIndex)
	{
		return Get(i32NPCIndex, Define.eNpcTalkCondition.normal);
	}

	// The NPC's line for this condition; the everyday line where the NPC has none for it.
	public NrTableNpc_Talk Get(int i32NPCIndex, Define.eNpcTalkCondition eCondition)
	{
		List<NrTableNpc_Talk> list;
		if (!_dicTable.TryGetValue(i32NPCIndex, out list) || list.Count == 0)
			return null;

		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i].eCondition == eCondition)
				return list[i];
		}
		return list[0];
	}
}
