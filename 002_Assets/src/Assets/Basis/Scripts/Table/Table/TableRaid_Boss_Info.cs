/*
 * Stores raid boss entries in three nested dictionaries keyed by map ID, then level, then floor,
 * and answers lookups by that triple. CommonParse walks the NDataReader row by row and creates any
 * missing inner dictionary before inserting, so Get can step through the levels with plain
 * ContainsKey checks. GetLevelCount reports how many distinct levels a map has. Only LoadTXT is
 * guarded by _isLoaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MelreLix;
using foundation;
using ValtaNix;

public class NrTableRaid_Boss_Info
{	
	public int			i32MapID;							///<맵아이디 Index(PK)
	public int			i32Level;							///<레벨 Index(PK)
	public int			i32FloorID;							///<층 Index(PK)
	public string		strBossImageBundlePath;				///<보스 이미지 번들 경로
	public string		strText_MapInfo;					///<맵 이름
	public string		strText_RaidBossName;				///<레벨 이름
	public string		strText_RaidBossInfo;				///<보스 설명
	public string		EnterLevel;							///< 진입 레벨
	public int			i32Recommend_Battlepower;			///< 권장 전투력
	public int[]		i32Param = new int[10];				///<확장

	public NrTableRaid_Boss_Info() {}

	/// <summary>
	/// Columns 0 to 2 form the key, 3 to 6 are strings, 7 is the recommended battle power, and 8 to
	/// 17 fill the ten i32Param slots.
	/// </summary>
	public void SetData(ValtaNix.NDataReader.Row row)
	{
		row.GetColumn(0, out i32MapID);
		row.GetColumn(1, out i32Level);
		row.GetColumn(2, out i32FloorID);
		row.GetColumn(3, ref strBossImageBundlePath);
		row.GetColumn(4, ref strText_MapInfo);
		row.GetColumn(5, ref strText_RaidBossName);
		row.GetColumn(6, ref strText_RaidBossInfo);
		row.GetColumn(7, out i32Recommend_Battlepower);
		// EnterLevel is not read from the table; StringUtility.ConvertStringToMoney builds it from
		// i32Recommend_Battlepower.
		EnterLevel = StringUtility.ConvertStringToMoney(i32Recommend_Battlepower);
		// The bound of 10 matches the size of i32Param; a larger bound would index past the end of
		// the array.
		for(int i = 0; i < 10; i++)
		{
			row.GetColumn(8+i, out i32Param[i]);
		}
	}
}

public class TableRaid_Boss_Info : NrTSingleton<TableRaid_Boss_Info>
{
	private bool _isLoaded = false;

	/// <summary>
	/// Keys go from map ID to level to floor. The innermost key is long, so the int floor is
	/// widened both on insert and on lookup.
	/// </summary>
	private Dictionary<int, Dictionary<int, Dictionary<long, NrTableRaid_Boss_Info>>> _tableRaidBossInfoList = new Dictionary<int, Dictionary<int, Dictionary<long, NrTableRaid_Boss_Info>>>();

	private TableRaid_Boss_Info()
	{}

	public bool Initialize()
	{
		return true;
	}

	public string LoadFromResource(string filename)
	{
		string realFilename = MelreLix.StringBuilder.StringFormat("Mobile/ndt/{0}", filename);		
		TextAsset textAsset = Resources.Load(realFilename) as TextAsset;
		return textAsset.text;
	}

	private void CommonParse(NDataReader dr)
	{			
		if( false == dr.BeginSection( "[Table]" ) )
			return;


		foreach (var row in dr)
		{
			NrTableRaid_Boss_Info tr = new NrTableRaid_Boss_Info();
			tr.SetData(row);				
			
			// The outer and middle dictionaries are created the first time a map, or a map and
			// level pair, appears.
			if ( _tableRaidBossInfoList.ContainsKey(tr.i32MapID) == false )
			{
				Dictionary<int, Dictionary<long, NrTableRaid_Boss_Info>> tempDict1 = new Dictionary<int, Dictionary<long, NrTableRaid_Boss_Info>>();
				_tableRaidBossInfoList.Add(tr.i32MapID, tempDict1);
			}
			if ( _tableRaidBossInfoList[tr.i32MapID].ContainsKey(tr.i32Level) == false )
			{
				Dictionary<long, NrTableRaid_Boss_Info> tempDict2 = new Dictionary<long, NrTableRaid_Boss_Info>();
				_tableRaidBossInfoList[tr.i32MapID].Add(tr.i32Level, tempDict2);
			}
			// For a repeated map, level and floor, the first row stays.
			if ( _tableRaidBossInfoList[tr.i32MapID][tr.i32Level].ContainsKey(tr.i32FloorID) == false )
				_tableRaidBossInfoList[tr.i32MapID][tr.i32Level].Add(tr.i32FloorID, tr);
		}
	}

	public void Load(string filename)
	{		
		NDataReader dr = new NDataReader();
		if ( dr.LoadFrom( LoadFromResource(filename ) ) == false )
			return;

		CommonParse( dr );
	}

	public void LoadTXT( string strRootPath , string filepath )
	{
		if ( _isLoaded == true )
			return;

		NDataReader dr = new NDataReader();		
		if ( MonoPatch.Helper_TxtToGameData( strRootPath, filepath, ref dr ) == true )
		{
			CommonParse( dr );
		}
		_isLoaded = true;
	}

	public IEnumerator LoadAsset(WWW www, bool error)
	{
		if (error) 
			yield break;
				
		NDataReader dr = new NDataReader();
		bool _convertResult = MonoPatch.Helper_GameObjectToGameData(www.assetBundle.mainAsset as GameObject, ref dr);                
		if (!_convertResult)
			yield break;
		
		CommonParse(dr);
		www.assetBundle.Unload(false);
		yield return true;
	}

	/// <summary>
	/// Each level is checked in turn, so a missing map or level returns null instead of throwing
	/// KeyNotFoundException.
	/// </summary>
	public NrTableRaid_Boss_Info Get(int mapid, int level, int floor)
	{
		if (!_tableRaidBossInfoList.ContainsKey(mapid))
			return null;
		if (!_tableRaidBossInfoList[mapid].ContainsKey(level))
			return null;
		if (!_tableRaidBossInfoList[mapid][level].ContainsKey(floor))
			return null;
		return _tableRaidBossInfoList[mapid][level][floor];
	}
	
	/// <summary>
	/// Counts levels, not floors: a map with rows for levels 1 and 2, each with three floors, gives
	/// 2. An unknown map gives 0.
	/// </summary>
	public int GetLevelCount(int mapid)
	{
		if (!_tableRaidBossInfoList.ContainsKey(mapid))
			return 0;
		return _tableRaidBossInfoList[mapid].Count;
	}
}
