/*
 * Loads raid rank rows from a data table into a dictionary keyed by i32RaidBattleRank and returns
 * them by that key. Each of the three loaders turns its source into an NDataReader and passes it
 * to CommonParse, which is the only code that writes the dictionary; Get reads it. Load and
 * LoadAsset can run more than once, but duplicate ranks are skipped, so a second pass over the
 * same data changes nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ValtaNix;

public class NrTableRaidRankInfo
{	
	public int		i32RaidBattleRank;							///< 포인트 % 순위(PK)
	public int		i32PointPercent;							///< 포인트 %
	public int		i32PointRank;								///< 포인트 순위
	public byte		byMark;										///< 등급 마크(16:ST, 17:S, 18:AP, 19:AG, 20:BP, 21:BG, 22:CP, 23:CG, 24:DP, 25:DG)
	public int		reward_group;								///< 보상 그룹(TableRaidWeekly_RewardInfo.dat 참고)
	public string	strTextKey = string.Empty;					///< StringKey (결과점수 텍스트)
	public string	strGradeMarkSpriteName = string.Empty;		///< 등급 마크(16:ST, 17:S, 18:AP, 19:AG, 20:BP, 21:BG, 22:CP, 23:CG, 24:DP, 25:DG)

	public NrTableRaidRankInfo() {}

	/// <summary>
	/// Columns 1 and 6 are skipped. byMark is read into a byte through a ref overload, and the int
	/// fields through out overloads.
	/// </summary>
	public void SetData(ValtaNix.NDataReader.Row row)
	{
		row.GetColumn(0, out i32RaidBattleRank);
		row.GetColumn(2, out i32PointPercent);
		row.GetColumn(3, out i32PointRank);
		row.GetColumn(4, ref byMark);
		row.GetColumn(5, out reward_group);		
		row.GetColumn(7, ref strTextKey);
		row.GetColumn(8, ref strGradeMarkSpriteName);
	}
}

public class TableRaidRankInfo : foundation.NrTSingleton<TableRaidRankInfo>
{		
	private bool _isLoaded = false;

	private Dictionary<int, NrTableRaidRankInfo> tableTableRaidRankInfoList = new Dictionary<int, NrTableRaidRankInfo>();

	private TableRaidRankInfo()
	{}

	public bool Initialize()
	{
		return true;
	}

	/// <summary>
	/// Builds a path under Mobile/ndt/ and loads it with Resources.Load; for filename "RaidRank"
	/// the path is "Mobile/ndt/RaidRank". Load passes the asset's text to NDataReader.LoadFrom.
	/// </summary>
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
			NrTableRaidRankInfo tr = new NrTableRaidRankInfo();
			tr.SetData(row);				

			
			// The first row for each rank wins; a rank repeated in the file or met again on a
			// second load is ignored.
			if ( tableTableRaidRankInfoList.ContainsKey( tr.i32RaidBattleRank ) == false )
				tableTableRaidRankInfoList.Add( tr.i32RaidBattleRank, tr);
		}
	}

	public void Load(string filename)
	{		
		NDataReader dr = new NDataReader();
		if ( dr.LoadFrom( LoadFromResource(filename ) ) == false )
			return;

		CommonParse( dr );
	}

	/// <summary>
	/// Runs once, because _isLoaded is set whether or not Helper_TxtToGameData succeeded.
	/// </summary>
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
		// When the caller reports a download error, the coroutine ends without touching the bundle
		// or the table.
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

	public NrTableRaidRankInfo Get(int RaidBattleRank)
	{
		// Returns null for unknown ranks, so callers must check the result before reading its
		// fields.
		if (!tableTableRaidRankInfoList.ContainsKey(RaidBattleRank))
			return null;
		return tableTableRaidRankInfoList[RaidBattleRank];
	}
}
