/*
 * Builds the battle stage table from NDataReader rows, indexing each NrTableBattleInfo by
 * scenario, map, floor and difficulty, and keeping load-order lists that chain stages to each
 * other. CommonParse is the shared entry for Load (a Resources text asset), LoadTXT (a text file
 * via MonoPatch, run once) and the LoadAsset coroutine (an asset bundle). For each new row it
 * registers the stage's wave file with WaveManager and relinks previous and next indices over the
 * whole list. A row counts as a scenario stage only when TableBattle_Map_Info returns a
 * scenario-type map for it. The other methods look stages up by key, by index fields, or by
 * position in the scenario key list.
 */
using Core.NavMeshPlus;
using Teldetec.COMMON;
using ValtaNix;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MelreLix;
using foundation;

// 전투맵 테이블
public class TableBattleInfo : NrTSingleton<TableBattleInfo>
{
	private bool _isLoaded = false;

	public int temp = 0;

	/// <summary>
	/// Stage rows keyed by scenario ID, then map ID, then floor ID, then difficulty level. The
	/// first row loaded for a key is kept, and later duplicates are dropped.
	/// </summary>
	private Dictionary<int, Dictionary<int, Dictionary<int, Dictionary<short, NrTableBattleInfo>>>> _tableBattleInfoList = new Dictionary<int, Dictionary<int, Dictionary<int, Dictionary<short, NrTableBattleInfo>>>>();

	/// <summary>
	/// Map and floor pair for one scenario-type stage, stored in load order in _battleInfoKey and
	/// read back by GetMapID and GetFloorID. It carries no scenario ID, so equal pairs from
	/// different scenarios appear as separate entries.
	/// </summary>
	public class BattleInfoKey
	{
		public int BattleMapID;
		public int FloorID;
	}

	/// <summary>
	/// Scenario-type stages with a map ID under 100, in load order. GetBattleInfoByNextIndex and
	/// GetBattleInfoByPrevIndex search this list.
	/// </summary>
	private List<NrTableBattleInfo> m_ListBattleInfoNext = new List<NrTableBattleInfo>();
	/// <summary>
	/// Every newly added stage in load order. CommonParse writes each entry's i16NextIndex and
	/// i16PrevIndex from its neighbours here.
	/// </summary>
	private List<NrTableBattleInfo> m_ListBattleInfo = new List<NrTableBattleInfo>();
	/// <summary>
	/// Stages whose eScenarioType is COUNT. A REPEAT stage takes its previous index from the one
	/// whose scenario ID is one lower.
	/// </summary>
	private List<NrTableBattleInfo> m_ListEndBattleInfo = new List<NrTableBattleInfo>();
	private List<BattleInfoKey> _battleInfoKey = new List<BattleInfoKey>();

	//---------------------------------------------------------------------
	private TableBattleInfo()
	{
	}

	public bool Initialize()
	{
		return true;
	}

	public string LoadFromResource(string filename)
	{
		// Builds a path under Mobile/ndt inside a Resources folder. Resources.Load takes the path
		// without a file extension.
		string strFilePath = MelreLix.StringBuilder.StringFormat("Mobile/ndt/{0}", filename);
		TextAsset resData = Resources.Load(strFilePath) as TextAsset;
		return resData.text;
	}

	void CommonParse(ValtaNix.NDataReader dr)
	{
		// Without a [Table] section nothing is parsed, the lists are not cleared, and the fixed
		// wave file below is not registered.
		if (!dr.BeginSection("[Table]"))
		{
			return;
		}
		// Only these two lists are reset per parse. _battleInfoKey, m_ListEndBattleInfo and the
		// dictionary keep what earlier parses added.
		m_ListBattleInfoNext.Clear();
		m_ListBattleInfo.Clear();
		foreach (ValtaNix.NDataReader.Row it in dr)
		{
			NrTableBattleInfo kTableBattleInfo = new NrTableBattleInfo();
			kTableBattleInfo.SetData(it);

			// Each missing dictionary level is created before indexing into it, since the indexer
			// throws on an absent key.
			if (!_tableBattleInfoList.ContainsKey(kTableBattleInfo.ScenarioID))
			{
				Dictionary<int, Dictionary<int, Dictionary<short, NrTableBattleInfo>>> addData = new Dictionary<int, Dictionary<int, Dictionary<short, NrTableBattleInfo>>>();
				_tableBattleInfoList.Add(kTableBattleInfo.ScenarioID, addData);
			}

			if (!_tableBattleInfoList[kTableBattleInfo.ScenarioID].ContainsKey(kTableBattleInfo.MapID))
			{
				Dictionary<int, Dictionary<short, NrTableBattleInfo>> addData = new Dictionary<int, Dictionary<short, NrTableBattleInfo>>();
				_tableBattleInfoList[kTableBattleInfo.ScenarioID].Add(kTableBattleInfo.MapID, addData);
			}

			if (!_tableBattleInfoList[kTableBattleInfo.ScenarioID][kTableBattleInfo.MapID].ContainsKey(kTableBattleInfo.FloorID))
			{
				Dictionary<short, NrTableBattleInfo> addData = new Dictionary<short, NrTableBattleInfo>();
				_tableBattleInfoList[kTableBattleInfo.ScenarioID][kTableBattleInfo.MapID].Add(kTableBattleInfo.FloorID, addData);
			}

			// Looked up before the duplicate check. When it yields null or a non-scenario map
			// type, the row is still stored but is not counted in _battleInfoKey or
			// m_ListBattleInfoNext.
			NrTableBattle_Map_Info kNrTableBattle_Map_Info = TableBattle_Map_Info.Instance.Get(kTableBattleInfo.ScenarioID, kTableBattleInfo.MapID);
			// A row whose four keys already exist is skipped entirely: it joins no list and
			// registers no wave file.
			if (!_tableBattleInfoList[kTableBattleInfo.ScenarioID][kTableBattleInfo.MapID][kTableBattleInfo.FloorID].ContainsKey(kTableBattleInfo.Difficulty_level))
			{
				_tableBattleInfoList[kTableBattleInfo.ScenarioID][kTableBattleInfo.MapID][kTableBattleInfo.FloorID].Add(kTableBattleInfo.Difficulty_level, kTableBattleInfo);

				if (kNrTableBattle_Map_Info != null && kNrTableBattle_Map_Info.eMapType == eBATTLE_MAPTYPE.scenario)
				{
					BattleInfoKey addInfo = new BattleInfoKey();
					addInfo.BattleMapID = kTableBattleInfo.MapID;
					addInfo.FloorID = kTableBattleInfo.FloorID;
					_battleInfoKey.Add(addInfo);

					// Example: scenario map 12 goes into the next list, map 150 does not.
					if (100 > kTableBattleInfo.MapID)
					{
						m_ListBattleInfoNext.Add(kTableBattleInfo);
					}					
				}				

				m_ListBattleInfo.Add(kTableBattleInfo);

				if (kTableBattleInfo.eScenarioType == eScenarioType.COUNT)
				{
					m_ListEndBattleInfo.Add(kTableBattleInfo);
				}

                // Registers this stage's wave file with WaveManager under the same four keys the
                // table uses.
                WaveManager.Instance.LoadFile(kTableBattleInfo.ScenarioID, kTableBattleInfo.MapID, kTableBattleInfo.FloorID, kTableBattleInfo.Difficulty_level, kTableBattleInfo.WaveFilePath);

	            // The whole list is relinked after every added row, so each stage ends up pointing
	            // at its neighbours in final load order. From this loop, the first stage gets no
	            // previous index and the last gets no next index.
	            for (int i = 0; i < m_ListBattleInfo.Count; i++)
				{
					if (i + 1 < m_ListBattleInfo.Count)
					{
						m_ListBattleInfo[i].i16NextIndex = m_ListBattleInfo[i + 1].i16Index;
					}

					if (i > 0)
					{
						m_ListBattleInfo[i].i16PrevIndex = m_ListBattleInfo[i - 1].i16Index;

						// A REPEAT stage overrides its previous index with the COUNT stage of the
						// scenario before it. For example, a REPEAT stage in scenario 3 points
						// back to a COUNT stage of scenario 2; with several matches, the last one
						// in the list wins.
						if (m_ListBattleInfo[i].eScenarioType == eScenarioType.REPEAT)
						{
							for (int j = 0; j < m_ListEndBattleInfo.Count; j++)
							{
								if (m_ListBattleInfo[i].ScenarioID == m_ListEndBattleInfo[j].ScenarioID + 1)
								{
									m_ListBattleInfo[i].i16PrevIndex = m_ListEndBattleInfo[j].i16Index;
								}
							}
						}
					}
				}
            }
		}
        // Registered after the loop under all-zero keys with a fixed path, once per parse that
        // found a [Table] section.
        WaveManager.Instance.LoadFile(0, 0, 0, 0, "battle/scenario_normal/level_0_0_0");
    }

	public void Load(string filename)
	{
		// NDataForm 파일 로드
		ValtaNix.NDataReader dr = new ValtaNix.NDataReader();
		// LoadFrom receives the asset text, and a read failure leaves the table unchanged. This
		// path neither checks nor sets _isLoaded.
		if (!dr.LoadFrom(LoadFromResource(filename)))
		{
			return;
		}

		CommonParse(dr);
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		// After the first call, later calls return at once, even if that first read failed.
		if (_isLoaded == true)
		{
			return;
		}
		ValtaNix.NDataReader dr = new ValtaNix.NDataReader();
		bool ret = MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr);

		if (ret)
		{
			CommonParse(dr);
		}

		_isLoaded = true;
	}

	// dr load -> 실제 구현 할 수 있도록.
	public IEnumerator LoadAsset(WWW www, bool error)
	{
		// A download error ends the coroutine without touching the table.
		if (error)
		{
			yield break;
		}

		ValtaNix.NDataReader dr = new ValtaNix.NDataReader();
		// Converts the bundle's main asset into rows; on failure the coroutine ends before
		// parsing.
		bool _convertResult = MonoPatch.Helper_GameObjectToGameData((www.assetBundle.mainAsset as GameObject), ref dr);
		if (_convertResult == false)
		{
			yield break;
		}

		CommonParse(dr);
		// Unload(false) frees the bundle's data while keeping assets already loaded from it.
		www.assetBundle.Unload(false);
		yield return true;
	}

	/// <summary>
	/// Returns null when any of the four key levels is missing, so callers must null-check.
	/// </summary>
	public NrTableBattleInfo Get(int ScenarioID, int mapID, int floorID, short Difficulty_level)
	{
		if (!_tableBattleInfoList.ContainsKey(ScenarioID))
		{
			return null;
		}

		if (!_tableBattleInfoList[ScenarioID].ContainsKey(mapID))
		{
			return null;
		}

		if (!_tableBattleInfoList[ScenarioID][mapID].ContainsKey(floorID))
		{
			return null;
		}

		if (!_tableBattleInfoList[ScenarioID][mapID][floorID].ContainsKey(Difficulty_level))
		{
			return null;
		}

		return _tableBattleInfoList[ScenarioID][mapID][floorID][Difficulty_level];
	}

	/// <summary>
	/// Number of distinct map IDs stored for the scenario, or 0 for an unknown scenario.
	/// </summary>
	public int GetMapCount_ByScenarioID(int i32ScenarioID)
	{
		if (!_tableBattleInfoList.ContainsKey(i32ScenarioID))
		{
			return 0;
		}

		return _tableBattleInfoList[i32ScenarioID].Count;
	}

	/// <summary>
	/// Number of distinct floor IDs under the scenario and map, or 0 when either key is unknown.
	/// </summary>
	public int GetFloorCount_ByScenarioID_MapID(int i32ScenarioID, int i32MapID)
	{
		if (!_tableBattleInfoList.ContainsKey(i32ScenarioID))
		{
			return 0;
		}

		if (!_tableBattleInfoList[i32ScenarioID].ContainsKey(i32MapID))
		{
			return 0;
		}

		return _tableBattleInfoList[i32ScenarioID][i32MapID].Count;
	}

	/// <summary>
	/// Counts the scenario-type stages registered in _battleInfoKey, which GetMapID and GetFloorID
	/// index from 0.
	/// </summary>
	public int GetTotalCount()
	{
		return _battleInfoKey.Count;
	}

	/// <summary>
	/// An index at or beyond the count yields 0.
	/// </summary>
	public int GetMapID(int index)
	{
		if (index >= _battleInfoKey.Count)
		{
			return 0;
		}

		return _battleInfoKey[index].BattleMapID;
	}

	public int GetFloorID(int index)
	{
		if (index >= _battleInfoKey.Count)
		{
			return 0;
		}

		return _battleInfoKey[index].FloorID;
	}

	/// <summary>
	/// Returns a new list of the map's per-floor difficulty dictionaries in dictionary order, or
	/// null when the scenario or map is unknown. The dictionaries are the table's own, so changing
	/// them changes the table.
	/// </summary>
	public List<Dictionary<short, NrTableBattleInfo>> GetBattleInfoApplyToMapID(int iScenarioID, int iMapID)
	{
		if (!_tableBattleInfoList.ContainsKey(iScenarioID))
		{
			return null;
		}

		if (!_tableBattleInfoList[iScenarioID].ContainsKey(iMapID))
		{
			return null;
		}

		List<Dictionary<short, NrTableBattleInfo>> kDic = new List<Dictionary<short, NrTableBattleInfo>>(_tableBattleInfoList.Count);
		kDic.AddRange(_tableBattleInfoList[iScenarioID][iMapID].Values);

		return kDic;
	}

	/// <summary>
	/// Returns an empty string, not null, when any key is missing.
	/// </summary>
	public string GetMapName(int i32ScenarioID, int i32MapID, int i32FloorID, short i16Difficulty)
	{
		if (!_tableBattleInfoList.ContainsKey(i32ScenarioID))
		{
			return string.Empty;
		}

		if (!_tableBattleInfoList[i32ScenarioID].ContainsKey(i32MapID))
		{
			return string.Empty;
		}

		if (!_tableBattleInfoList[i32ScenarioID][i32MapID].ContainsKey(i32FloorID))
		{
			return string.Empty;
		}

		if (!_tableBattleInfoList[i32ScenarioID][i32MapID][i32FloorID].ContainsKey(i16Difficulty))
		{
			return string.Empty;
		}

		return _tableBattleInfoList[i32ScenarioID][i32MapID][i32FloorID][i16Difficulty].strMapName;
	}

	

	/// <summary>
	/// Scans the difficulty entries of the map's floors and returns the highest floor ID whose
	/// difficulty matches, or 0 when none match.
	/// </summary>
	public int GetMaxFloorByMapIDAndDifficultyLevel(int scenarioID, int battleMapID, int difficultyLevel)
	{
		if (!_tableBattleInfoList.ContainsKey(scenarioID))
		{
			return 0;
		}

		if (!_tableBattleInfoList[scenarioID].ContainsKey(battleMapID))
		{
			return 0;
		}

		int[] FloorIDs = _tableBattleInfoList[scenarioID][battleMapID].Keys.ToArray();
		if (FloorIDs == null)
		{
			return 0;
		}

		int Max = 0;
		// Probes floor keys from 0 up to the number of floors. With floors 1, 2 and 3 it checks
		// keys 0 to 3, and returns 3 when each floor has the difficulty.
		for (int i = 0; i <= FloorIDs.Length; ++i)
		{
			if (_tableBattleInfoList[scenarioID][battleMapID].ContainsKey(i))
			{
				foreach (var itr in _tableBattleInfoList[scenarioID][battleMapID][i].Values)
				{
					if (itr.Difficulty_level == difficultyLevel && itr.FloorID > Max)
					{
						Max = itr.FloorID;
					}
				}
			}
		}

		return Max;
	}

	/// <summary>
	/// Linear search of m_ListBattleInfoNext for the entry whose own i16Index equals the given
	/// value; returns null when absent.
	/// </summary>
	public NrTableBattleInfo GetBattleInfoByNextIndex(short i16NextIndex)
	{
		for (int i = 0; i < m_ListBattleInfoNext.Count; ++i)
		{
			if (m_ListBattleInfoNext[i].i16Index != i16NextIndex)
			{
				continue;
			}

			return m_ListBattleInfoNext[i];
		}

		return null;
	}

	/// <summary>
	/// Searches the same list and field as GetBattleInfoByNextIndex, matching the given value
	/// against each entry's i16Index.
	/// </summary>
	public NrTableBattleInfo GetBattleInfoByPrevIndex(int i16PrevIndex)
	{
		for (int i = 0; i < m_ListBattleInfoNext.Count; ++i)
		{
			if (m_ListBattleInfoNext[i].i16Index != i16PrevIndex)
			{
				continue;
			}

			return m_ListBattleInfoNext[i];
		}

		return null;
	}

	/// <summary>
	/// Searches every loaded stage, not only scenario-type ones; the first match in load order
	/// wins.
	/// </summary>
	public NrTableBattleInfo GetBattleInfoByIndex(short i16Index)
	{
		for (int i = 0; i < m_ListBattleInfo.Count; ++i)
		{
			if (m_ListBattleInfo[i].i16Index != i16Index)
			{
				continue;
			}

			return m_ListBattleInfo[i];
		}

		return null;
	}

	/// <summary>
	/// Returns the first stage in load order with the given repeat group index, or null.
	/// </summary>
	public NrTableBattleInfo GetBattleInfoByRepeatGroupIndex(short i16RepeatGroupIndex)
	{
		for (int i = 0; i < m_ListBattleInfo.Count; ++i)
		{
			if (m_ListBattleInfo[i].i16Repeat_Group_Index != i16RepeatGroupIndex)
			{
				continue;
			}

			return m_ListBattleInfo[i];
		}

		return null;
	}

	/// <summary>
	/// Returns the first stage in load order that matches both the scenario ID and the difficulty
	/// level, or null.
	/// </summary>
	public NrTableBattleInfo GetBattleInfoByScenarioIDifficultyLevel(int i32ScenarioID, short i16DiffcultyLevel)
	{
		for (int i = 0; i < m_ListBattleInfo.Count; ++i)
		{
			if (m_ListBattleInfo[i].ScenarioID != i32ScenarioID || m_ListBattleInfo[i].Difficulty_level != i16DiffcultyLevel)
			{
				continue;
			}

			return m_ListBattleInfo[i];
		}

		return null;
	}
}
