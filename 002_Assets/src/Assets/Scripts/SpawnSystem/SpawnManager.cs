/*
 * Keeps the current battle context and the spawn layout read from the scene. LoadSpawn first
 * builds one SpawnInfo per index 0 to 2 from the BattlePos objects, then appends player and enemy
 * points from the BattleStart and BattleEnemyPos objects. That order matters because the later two
 * index the dictionary directly. GetSpawn returns the entry keyed by CurrentScenarioID.
 */
using System.Collections.Generic;
using UnityEngine;
using MelreLix;

public class SpawnManager
{
	/// <summary>
	/// Created on first read of Instance, but the constructor is public, so separate instances can
	/// also exist.
	/// </summary>
	public static SpawnManager _instance = null;
	public static SpawnManager Instance
	{
		get 
		{
			if(_instance != null)
			{
				return _instance;
			}
			
				_instance = new SpawnManager();
			return _instance; 
		}
	}
	public SpawnManager()
	{
		
	}
	
	private int 		_siCurrentScenarioID	= 0;
	public	int 		CurrentScenarioID		{ get { return _siCurrentScenarioID; }		set { _siCurrentScenarioID = value; } }
	
	private int 		_siCurrentEpisode		= 0;
	public	int 		CurrentFloorUnique			{ get { return _siCurrentEpisode; }			set { _siCurrentEpisode = value; } }

	private int			_siCurrentBattleMapID		= -1;
	public	int			CurrentBattleMapID			{ get { return _siCurrentBattleMapID; }		set { _siCurrentBattleMapID = value; } }
	
	private short		_siCurrentBattleMapDifficultLevel	= 1;
	public	short		CurrentBattleMapDifficultLevel							{ get { return _siCurrentBattleMapDifficultLevel; }	
																				// A value of 0 is logged as an error but still
																				// stored.
																				set { _siCurrentBattleMapDifficultLevel = value;
																						if( _siCurrentBattleMapDifficultLevel == 0 )
																						{
																							Debug.LogError("_siCurrentBattleMapDifficultLevel == 0");
																						}
																					}
																				}

	short m_i16BattleInfoIndex = 0;
	public short BattleInfoIndex
	{
		get { return m_i16BattleInfoIndex; }
		set { m_i16BattleInfoIndex = value; }
	}
	// 방어 미션 일때 어떤 스테이지 인지 전달하기 위한 변수
	int m_iDefenseStageUnique = 0;
	public int DefenseStageUnique
	{
		get { return m_iDefenseStageUnique; }
		set { m_iDefenseStageUnique = value; }
	}
	// 몬스터 방어 미션은 몬스터 개수에 비례해서 보상이 달라짐. 생성된 몬스터 개수로 보상을 검증하기 위한 변수 
	int _siEnamyCount = 3;

	public int EnamyCount
	{
		get { return _siEnamyCount; }
		set { _siEnamyCount = value; }
	}
	
	/// <summary>
	/// Keyed by position index 0 to 2. Existing entries are never replaced, so calling LoadSpawn
	/// again keeps the old camera poses and appends repeated spawn points.
	/// </summary>
	private Dictionary<int, SpawnInfo> _SpwnInfoLists = new Dictionary<int, SpawnInfo>();
	
	public void LoadSpawn()
	{
		_LoadCameraPosition();
		_LoadPlayerSpawn();
		_LoadEnemySpawn();
	}
	private void _LoadCameraPosition()
	{
		for(int i = 0; i < 3; i++)
		{
			string tempName = StringBuilder.StringFormat("BattlePos_{0}", i);
			
			GameObject tempObj = GameObject.Find(tempName);

			if (null == tempObj )
			{
				Debug.LogError(string.Format("SpawnManager::_LoadCameraPosition() Not Find GameObject={0}", tempName));
				continue;
			}
			SpawnInfo spawn = new SpawnInfo();
			spawn.CameraPos = tempObj.transform.position;
			spawn.CameraRot = tempObj.transform.rotation;

			if (false == _SpwnInfoLists.ContainsKey(i))
			{
				_SpwnInfoLists.Add(i, spawn);
			}
		}
	}
	/// <summary>
	/// Adds each found start position plus three more shifted along x by growing steps, for example
	/// x, x+1, x+3, x+6. If BattlePos_i was missing, indexing entry i throws KeyNotFoundException.
	/// </summary>
	private void _LoadPlayerSpawn()
	{
		for(int i = 0; i < 3; i++)
		{
			string tempName = StringBuilder.StringFormat("BattleStart_{0}", i);
			
			GameObject tempObj = GameObject.Find(tempName);

			if (null == tempObj )
			{
				Debug.LogError(string.Format("SpawnManager::_LoadCameraPosition() Not Find GameObject={0}", tempName));
				continue;
			}
			Vector3 tempPos = tempObj.transform.position;
			
			SpawnInfo spawn = _SpwnInfoLists[i];
			
			spawn.PlayerSpawn.Add(tempPos);
			for(int j = 1; j < 4; j++)
			{
				tempPos.x += j;
				spawn.PlayerSpawn.Add(tempPos);
			}
		}
	}
	/// <summary>
	/// Same pattern as the player spawns, giving four enemy points per position, with the same
	/// exception when entry i is missing.
	/// </summary>
	private void _LoadEnemySpawn()
	{
		for(int i = 0; i < 3; i++)
		{
			string tempName = StringBuilder.StringFormat("BattleEnemyPos_{0}", i);
			
			GameObject tempObj = GameObject.Find(tempName);

			if (null == tempObj )
			{
				Debug.LogError(string.Format("SpawnManager::_LoadCameraPosition() Not Find GameObject={0}", tempName));
				continue;
			}
			Vector3 tempPos = tempObj.transform.position;
			
			SpawnInfo spawn = _SpwnInfoLists[i];
			
			spawn.EnamySpawn.Add(tempPos);
			for(int j = 1; j < 4; j++)
			{
				tempPos.x += j;
				spawn.EnamySpawn.Add(tempPos);
			}
		}
	}
	
	/// <summary>
	/// Throws KeyNotFoundException when CurrentScenarioID has no loaded entry.
	/// </summary>
	public SpawnInfo GetSpawn()
	{
		SpawnInfo result = _SpwnInfoLists[_siCurrentScenarioID];
		
		return result;
	}
}
