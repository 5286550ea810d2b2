/*
 * Holds raid boss sound entries read from a data table, one per Unique value, and returns them by
 * that value. Load reads a Resources text asset, LoadTXT reads a text file, and LoadAsset reads a
 * downloaded asset bundle. Each of them builds an NDataReader and passes it to CommonParse, which
 * fills the shared dictionary that Get reads. Only LoadTXT checks and sets _isLoaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ValtaNix;

// 레이드 보스 이벤트 사운드
public class NrTableRaidBoss_SoundInfo
{
	public int		Unique;									///< 스팟(몬스터군집) 안의 개별 몬스터종류 구분자(EMONSTER_ELEMENT를 의미)
	public string	Intro;									///< 인트로
	public string	Phase;									///< 페이즈
	public string	Die;									///< 보스 다운

	public NrTableRaidBoss_SoundInfo() {}

	/// <summary>
	/// Column 0 is the key and columns 3 to 5 are the three sound strings; columns 1 and 2 are not
	/// read.
	/// </summary>
	public void SetData(ValtaNix.NDataReader.Row row)
	{
		row.GetColumn(0, out Unique);
		row.GetColumn(3, ref Intro);
		row.GetColumn(4, ref Phase);
		row.GetColumn(5, ref Die);
	}
}

public class TableRaidBoss_SoundInfo : foundation.NrTSingleton<TableRaidBoss_SoundInfo>
{		
	/// <summary>
	/// LoadTXT sets this after its first attempt, even when the text could not be converted, so
	/// later LoadTXT calls do nothing.
	/// </summary>
	private bool _isLoaded = false;

	private Dictionary<int, NrTableRaidBoss_SoundInfo> tableTableBossInfoInfoList = new Dictionary<int, NrTableRaidBoss_SoundInfo>();

	private TableRaidBoss_SoundInfo()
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
		// If the data has no "[Table]" section, nothing is added.
		if( false == dr.BeginSection( "[Table]" ) )
			return;


		foreach (var row in dr)
		{
			NrTableRaidBoss_SoundInfo tr = new NrTableRaidBoss_SoundInfo();
			tr.SetData(row);				

			
			// When two rows share a Unique, the first row read is kept and later ones are dropped.
			if ( tableTableBossInfoInfoList.ContainsKey( tr.Unique ) == false )
				tableTableBossInfoInfoList.Add( tr.Unique, tr);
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
		// Unload(false) releases the bundle but keeps assets already loaded from it; this line is
		// reached only when conversion succeeded.
		www.assetBundle.Unload(false);
		yield return true;
	}

	public NrTableRaidBoss_SoundInfo Get(int kind)
	{
		// Returns null for a Unique that no row supplied.
		if (!tableTableBossInfoInfoList.ContainsKey(kind))
			return null;
		return tableTableBossInfoInfoList[kind];
	}
}
