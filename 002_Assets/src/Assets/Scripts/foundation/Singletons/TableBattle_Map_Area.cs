/*
 * Parses battle map area rows into NrTableBattle_Map_Area records and indexes them by scenario,
 * map and area number. Each record holds camera settings and grid cell indices for the event,
 * entry, exit and enemy spawn points, which GetPosition turns into world positions through
 * NavGridMain. Data reaches CommonParse from a Resources text asset (Load), a text file via
 * MonoPatch (LoadTXT, run once), or an asset bundle (the LoadAsset coroutine). The singleton's
 * queries look areas up by key, find the highest area number, pick enemy spawn cells, choose a
 * boss area at random and find a phase-change area.
 */
using Core.NavMeshPlus;
using Teldetec.COMMON;
using ValtaNix;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using MelreLix;
using foundation;

public class NrTableBattle_Map_Area
{
	/// <summary>
	/// The order matches the Event_Start to Exit fields, and GetDefensePosition uses these
	/// positions counted from 1.
	/// </summary>
	public enum MAPPOS : int
	{
		EVENT = 0,		// 몬스터 등장.
		ENTRY1,         // 유저 플레이어 좌표. 1
		ENTRY2,         // 유저 플레이어 좌표. 2
		ENTRY3,         // 유저 플레이어 좌표. 3
		ENTRY4,         // 유저 플레이어 좌표. 4
        ENTRY5,         // 유저 플레이어 좌표. 5
        EXIT,           // 방어로직 몬스터 등장 좌표<적으로 봐도 될듯.>.
	}

	public int ScenarioID;
	public int MapID;
	public int Area_Unique;
	public string Comment;
	public eMapType Map_Type;
	public Vector3 Camera_View = Vector3.zero;
	public List<Vector3> Camera_Rotation = new List<Vector3>();
	public float Boss_Appear_Rot_Y;
	public float CameraFov = 45.0f;
	public float Camera_Distance;
	public int Event_Start;
	public int Entry_1;
	public int Entry_2;
	public int Entry_3;
	public int Entry_4;
    public int Entry_5;
    public int Exit;
	public int EnemyPos_1;
	public int EnemyPos_2;
	public int EnemyPos_3;
	public int EnemyPos_4;
    public int EnemyPos_5;
    public string cid;
    /// <summary>
    /// Next map IDs from column 23; left null when that column contains null.
    /// </summary>
    public int[] Nextmap;

    public NrTableBattle_Map_Area()
	{
	}

	public void SetData(ValtaNix.NDataReader.Row row)
	{
		//table set.
		row.GetColumn(0, out ScenarioID);
		row.GetColumn(1, out MapID);
		row.GetColumn(2, out Area_Unique);
		row.GetColumn(3, ref Comment);

		string[] strSpillt;
		{
			string strID = string.Empty;
			row.GetColumn(4, ref strID); strID = strID.ToLower();
			Map_Type = NrTSingleton<TableManager>.Instance.GetMapTypeByString(strID);
		}


		{
			string str = string.Empty;
			row.GetColumn(5, ref str);
			// Column 5 holds one x&y&z triple, so 1&2.5&-3 gives (1, 2.5, -3). Fewer than three
			// parts makes the indexing throw.
			strSpillt = str.Split('&');

			Camera_View = new Vector3(float.Parse(strSpillt[0], CultureInfo.InvariantCulture),
									  float.Parse(strSpillt[1], CultureInfo.InvariantCulture),
									  float.Parse(strSpillt[2], CultureInfo.InvariantCulture));
		}

		{
			string str = string.Empty;
			row.GetColumn(6, ref str);
			// Column 6 holds comma-separated triples, one Vector3 each, so 0&45&0,10&90&0 yields
			// two rotations.
			strSpillt = str.Split(',');


			for (int i = 0; i < strSpillt.Length; i++)
			{
				string[] rate = strSpillt[i].Split('&');
				Camera_Rotation.Add(new Vector3(float.Parse(rate[0], CultureInfo.InvariantCulture),
											    float.Parse(rate[1], CultureInfo.InvariantCulture),
											    float.Parse(rate[2], CultureInfo.InvariantCulture)));
			}
		}

		row.GetColumn(7, ref Boss_Appear_Rot_Y);
		row.GetColumn(8, ref CameraFov);
		row.GetColumn(9, ref Camera_Distance);
		row.GetColumn(10, out Event_Start);
		row.GetColumn(11, out Entry_1);
		row.GetColumn(12, out Entry_2);
		row.GetColumn(13, out Entry_3);
		row.GetColumn(14, out Entry_4);
		row.GetColumn(15, out Entry_5);
        row.GetColumn(16, out Exit);
		row.GetColumn(17, out EnemyPos_1); 
        row.GetColumn(18, out EnemyPos_2);
		row.GetColumn(19, out EnemyPos_3);
		row.GetColumn(20, out EnemyPos_4);
        row.GetColumn(21, out EnemyPos_5);
        row.GetColumn(22, ref cid);
        // Reuses the first slot of the rotation split array as a buffer for column 23.
        row.GetColumn(23, ref strSpillt[0]);

		// Any value containing null leaves Nextmap null. Otherwise the ampersand-separated IDs are
		// parsed and empty parts stay 0, so 3&&5 gives 3, 0, 5.
		if(false == strSpillt[0].Contains("null"))
        {
            string[] NextMapID = strSpillt[0].Split('&');
            Nextmap = new int[NextMapID.Length];

            for (int i = 0; i < NextMapID.Length; ++i)
            {
                if (NextMapID[i] == string.Empty)
                {
                    continue;
                }
                Nextmap[i] = int.Parse(NextMapID[i]);
            }
        }
	}

	// 위치 정보 가져 오기.
	public Vector3 GetPosition(MAPPOS pos)
	{
		// Each stored field is a grid cell index that NavGridMain turns into a world position; an
		// unlisted value yields Vector3.zero.
		switch(pos)
		{
			case MAPPOS.EVENT:
                return NavGridMain.GetWorldPosition(this.Event_Start);			

			case MAPPOS.ENTRY1:
                return NavGridMain.GetWorldPosition(this.Entry_1);				

			case MAPPOS.ENTRY2:
                return NavGridMain.GetWorldPosition(this.Entry_2);				

			case MAPPOS.ENTRY3:
                return NavGridMain.GetWorldPosition(this.Entry_3);				

			case MAPPOS.ENTRY4:
                return NavGridMain.GetWorldPosition(this.Entry_4);

            case MAPPOS.ENTRY5:
                return NavGridMain.GetWorldPosition(this.Entry_5);

            case MAPPOS.EXIT:
                return NavGridMain.GetWorldPosition(this.Exit);
		}

		return Vector3.zero;
	}

    // 방어위치 확인
    public int GetDefensePosition(int idx)
    {
        // Indices 1 to 7 follow MAPPOS order offset by one: 1 is Event_Start, 2 to 6 are the
        // entries, and 7 is Exit.
        switch(idx)
        {            
            case 1:
                return this.Event_Start;

            case 2:
                return this.Entry_1;

            case 3:
                return this.Entry_2;

            case 4:
                return this.Entry_3;

            case 5:
                return this.Entry_4;

            case 6:
                return this.Entry_5;

            case 7:
                return this.Exit;
        }

        // 여기로 넘어오면 0 이 리턴되서 문제가 생길수 있다.. 원본을 따른다.
        return 0;
            
    }

	public int GetRaidPlayerPosition(int index)
	{
        // 엔트리 포지션 리턴(사용자 스폰포지션)
        switch (index)
        {
            // Index 0 to 4 selects Entry_1 to Entry_5; any other index gives 0.
            case 0: 
                return this.Entry_1;
            
            case 1:
                return this.Entry_2;
            
            case 2:
                return this.Entry_3;
            
            case 3:
                return this.Entry_4;
            
            case 4:
                return this.Entry_5;            
        }
        // 여기로 넘어오면 0 이 리턴되서 문제가 생길수 있다.. 원본을 따른다.
        return 0;
    }
}

///---------------------------------------------------------------------
public class TableBattle_Map_Area : NrTSingleton<TableBattle_Map_Area>
{
	private bool _isLoaded = false;
	/// <summary>
	/// Areas keyed by scenario ID, map ID and Area_Unique; the first row per key is kept.
	/// </summary>
	private Dictionary<int, Dictionary<int, Dictionary<int, NrTableBattle_Map_Area>>> _tableBattleMapAreaList = new Dictionary<int, Dictionary<int, Dictionary<int, NrTableBattle_Map_Area>>>();


	///---------------------------------------------------------------------
	TableBattle_Map_Area()
	{
	}

	public bool Initialize()
	{
		return true;
	}

	public string LoadFromResource(string filename)
	{
		// Path under Mobile/ndt in a Resources folder, loaded as a text asset.
		string strFilePath = MelreLix.StringBuilder.StringFormat("Mobile/ndt/{0}", filename);
		TextAsset resData = Resources.Load(strFilePath) as TextAsset;
		return resData.text;
                
	}

	void CommonParse(ValtaNix.NDataReader dr)
	{
		if ( !dr.BeginSection ( "[Table]" ) )
		{
			return;
		}

		foreach (ValtaNix.NDataReader.Row it in dr)
		{
			NrTableBattle_Map_Area kTableBattleMapArea = new NrTableBattle_Map_Area();
			kTableBattleMapArea.SetData(it);

			if (!_tableBattleMapAreaList.ContainsKey(kTableBattleMapArea.ScenarioID))
			{
				Dictionary<int, Dictionary<int, NrTableBattle_Map_Area>> addData = new Dictionary<int, Dictionary<int, NrTableBattle_Map_Area>>();
				_tableBattleMapAreaList.Add(kTableBattleMapArea.ScenarioID, addData);
			}

			if (!_tableBattleMapAreaList[kTableBattleMapArea.ScenarioID].ContainsKey(kTableBattleMapArea.MapID))
			{
				Dictionary<int, NrTableBattle_Map_Area> addData = new Dictionary<int, NrTableBattle_Map_Area>();
				_tableBattleMapAreaList[kTableBattleMapArea.ScenarioID].Add(kTableBattleMapArea.MapID, addData);
			}

			if (!_tableBattleMapAreaList[kTableBattleMapArea.ScenarioID][kTableBattleMapArea.MapID].ContainsKey(kTableBattleMapArea.Area_Unique))
			{
				_tableBattleMapAreaList[kTableBattleMapArea.ScenarioID][kTableBattleMapArea.MapID].Add(kTableBattleMapArea.Area_Unique, kTableBattleMapArea);
			}
		}
	}

	public void Load(string filename)
	{
		// NDataForm 파일 로드
		NDataReader dr = new NDataReader();
		// Reads through Resources and does not consult or set _isLoaded.
		if (!dr.LoadFrom(LoadFromResource(filename)))
		{
			return;
		}

		CommonParse(dr);
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		// Runs once: later calls return even after a failed read.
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
			yield break;

		ValtaNix.NDataReader dr = new ValtaNix.NDataReader();
		bool _convertResult = MonoPatch.Helper_GameObjectToGameData((www.assetBundle.mainAsset as GameObject), ref dr);
		if (_convertResult == false)
		{
			yield break;
		}

		CommonParse(dr);
		www.assetBundle.Unload(false);
		yield return true;
	}

	/// <summary>
	/// Returns null when the scenario, map or area is missing.
	/// </summary>
	public NrTableBattle_Map_Area Get(int scenarioID, int mapID, int areaUnique)
	{
		if (!_tableBattleMapAreaList.ContainsKey(scenarioID))
		{
			return null;
		}

		if (!_tableBattleMapAreaList[scenarioID].ContainsKey(mapID))
		{
			return null;
		}

		if (!_tableBattleMapAreaList[scenarioID][mapID].ContainsKey(areaUnique))
		{
			return null;
		}

		return _tableBattleMapAreaList[scenarioID][mapID][areaUnique];
	}

	// 맵 구역 Max 값 리턴
	public int GetMaxMapArea(int scenarioID, int mapID)
	{
		if (!_tableBattleMapAreaList.ContainsKey(scenarioID))
		{
			return 0;
		}

		if (!_tableBattleMapAreaList[scenarioID].ContainsKey(mapID))
		{
			return 0;
		}

		int iResult = 0;

		// Largest area number under the map. A map key exists only once a row was stored under it,
		// so the key list is never empty here.
		var MapAreaCountList = _tableBattleMapAreaList[scenarioID][mapID].Keys.ToList();
		iResult = MapAreaCountList.Max();			
		return iResult;
	}	

	// 스폰포인트, 몬스터 위치
	public int Get_BattleMapEnemyPos(int scenarioID, int mapID, int areaUnique, int spawnIndex)
	{
		NrTableBattle_Map_Area kNrTableBattle_Map_Area = Get(scenarioID, mapID, areaUnique);
		if (kNrTableBattle_Map_Area != null)
		{
			// Spawn indices 1 to 5 pick the matching field, and any other index falls back to
			// EnemyPos_1. A missing area yields 0.
			switch (spawnIndex)
			{
				case 1:
					return kNrTableBattle_Map_Area.EnemyPos_1;

				case 2:
					return kNrTableBattle_Map_Area.EnemyPos_2;

				case 3:
					return kNrTableBattle_Map_Area.EnemyPos_3;

				case 4:
					return kNrTableBattle_Map_Area.EnemyPos_4;

				case 5:
					return kNrTableBattle_Map_Area.EnemyPos_5;

				default:
					return kNrTableBattle_Map_Area.EnemyPos_1;
			}
		}
		
		return 0;
	}

	// 보스 맵 체크
	public int Get_BattleMapAreaBossMap(int scenarioID, int mapID)
	{
		if (!_tableBattleMapAreaList.ContainsKey(scenarioID))
		{
			return 0;
		}

		if (!_tableBattleMapAreaList[scenarioID].ContainsKey(mapID))
		{
			return 0;
		}

		// Tracks the lowest and highest area numbers among BOSS areas.
		int iMin = int.MaxValue;
		int iMax = int.MinValue;
		Dictionary<int, NrTableBattle_Map_Area> kNrTableBattle_Map_Area = _tableBattleMapAreaList[scenarioID][mapID];
		foreach (var iter in kNrTableBattle_Map_Area.Values)
		{
			if (iter.Map_Type == eMapType.BOSS)
			{
				if(iMin > iter.Area_Unique)
				{
					iMin = iter.Area_Unique;
				}

				if(iMax < iter.Area_Unique)
				{
					iMax = iter.Area_Unique;
				}
			}
		}
		
		// iMax still at its start value means there is no BOSS area, so 0 is returned.
		if (iMax == int.MinValue)
		{
			return 0;
		}

		// Integer Random.Range excludes its upper bound, hence the +1: boss areas 4 and 7 give any
		// integer from 4 to 7.
		return UnityEngine.Random.Range(iMin, iMax + 1);
	}

	// 페이지 체인지 맵 체크
	public int Get_BattleMapAreaPhaseMap(int scenarioID, int mapID)
	{
		if (!_tableBattleMapAreaList.ContainsKey(scenarioID))
		{
			return 0;
		}

		if (!_tableBattleMapAreaList[scenarioID].ContainsKey(mapID))
		{
			return 0;
		}

		// With no PHASE area the result stays int.MinValue, not 0. With several, the last one in
		// dictionary enumeration order wins.
		int iMax = int.MinValue;
		Dictionary<int, NrTableBattle_Map_Area> kNrTableBattle_Map_Area = _tableBattleMapAreaList[scenarioID][mapID];
		foreach (var iter in kNrTableBattle_Map_Area.Values)
		{
			if (iter.Map_Type == eMapType.PHASE)
			{
				iMax = iter.Area_Unique;
			}
		}

		return iMax;
	}
}
