/*
 * Groups weekly raid rewards by reward group. Every row is kept, and rows that share a group
 * collect in one list in file order. CommonParse builds the lists and Get returns the whole list
 * for a group. Three loaders feed CommonParse, and only LoadTXT is guarded by _isLoaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ValtaNix;

public class NrTableRaidWeekly_RewardInfo
{	
	public int		i32Reward_group;	///< 주간 레이드 보상 값(이 값을 포함하여 Unique Key로 사용)(유니크키는 2가지)
	public int		i32Item_unique;		///< 아이템 넘버(PK)
	public long		i64Item_num;		///< 보상 수량(Long - 조개는 소모성 Common)

	public NrTableRaidWeekly_RewardInfo() {}

	/// <summary>
	/// Column 2, the quantity, is read as a long through the ref overload.
	/// </summary>
	public void SetData(ValtaNix.NDataReader.Row row)
	{
		row.GetColumn(0, out i32Reward_group);
		row.GetColumn(1, out i32Item_unique);
		row.GetColumn(2, ref i64Item_num);
	}
}

public class TableRaidWeekly_RewardInfo : foundation.NrTSingleton<TableRaidWeekly_RewardInfo>
{		
	private bool _isLoaded = false;

	/// <summary>
	/// Maps each reward group to the list of its rows; once a group's list is created it always
	/// holds at least one row.
	/// </summary>
	private Dictionary<int, List<NrTableRaidWeekly_RewardInfo>> DyTableRaidweekly_RewardInfo = new Dictionary<int, List<NrTableRaidWeekly_RewardInfo>>();

	private TableRaidWeekly_RewardInfo()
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
			NrTableRaidWeekly_RewardInfo tr = new NrTableRaidWeekly_RewardInfo();
			tr.SetData(row);				


			// Unlike the keyed tables, duplicates are not dropped: two rows with group 3 give
			// group 3 a list of two. Loading the same data twice therefore doubles each list.
			if (!DyTableRaidweekly_RewardInfo.ContainsKey(tr.i32Reward_group))
			{
				List<NrTableRaidWeekly_RewardInfo> nret = new List<NrTableRaidWeekly_RewardInfo>();
				DyTableRaidweekly_RewardInfo.Add( tr.i32Reward_group , nret );
			}

			DyTableRaidweekly_RewardInfo[tr.i32Reward_group].Add(tr);
		}
	}

	public void Load(string filename)
	{		
		NDataReader dr = new NDataReader();
		// This path has no _isLoaded check.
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
	/// Returns the stored list itself, not a copy, so a caller's changes show up in later calls.
	/// Returns null when the group has no rows.
	/// </summary>
	public List<NrTableRaidWeekly_RewardInfo>	Get(int groupUnique)
	{
		if (!DyTableRaidweekly_RewardInfo.ContainsKey(groupUnique))
			return null;

		return DyTableRaidweekly_RewardInfo[groupUnique];
	}
}
