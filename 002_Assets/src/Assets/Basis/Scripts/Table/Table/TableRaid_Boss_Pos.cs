/*
 * Reads raid positioning rows keyed by i32Kind. Each row gives three cell indices, three rotations
 * and three positions for each of two phases. SetData turns underscore-separated text into Vector3
 * values, CommonParse stores the first row per kind, and Get returns that row or null. As in the
 * other tables, three loaders feed CommonParse and only LoadTXT runs at most once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MelreLix;
using foundation;
using ValtaNix;
using System.Globalization;

public class NrTableRaid_Boss_Pos
{	
	public int					i32Kind;							///< 610001=>레이드 힐구역, 620001=>레이드 공격구역, 630001=>레이드 보스

	/// <summary>
	/// Each phase array has three slots, and SetData fills all three.
	/// </summary>
	public	int[]				Phase1_PosCell = new int[3];		///<페이즈 1, 위치 셀 인덱스
	public	Vector3[]			Phase1_Rotation = new Vector3[3];	///<페이즈 1, 리소스 회전값
	public	Vector3[]			Phase1_Position = new Vector3[3];	///<페이즈 1, 리소스 위치값

	public	int[]				Phase2_PosCell = new int[3];		///<페이즈 2, 위치 셀 인덱스
	public	Vector3[]			Phase2_Rotation = new Vector3[3];	///<페이즈 2, 리소스 회전값
	public	Vector3[]			Phase2_Position = new Vector3[3];	///<페이즈 2, 리소스 위치값

	public NrTableRaid_Boss_Pos() {}

	/// <summary>
	/// Column 0 is the kind. Phase 1 uses columns 1 to 9 and phase 2 uses columns 10 to 18, in
	/// groups of three (cell, rotation, position); for phase 1 slot i=1 the columns are 4, 5 and 6.
	/// </summary>
	public void SetData(ValtaNix.NDataReader.Row row)
	{
		// strTemp is reused for every vector column, so each GetColumn overwrites the previous
		// text before it is split.
		string	strTemp = string.Empty;
		string[] strArray = null;

		row.GetColumn(0, out i32Kind);
		for ( int i = 0; i < 3; i++ )
		{
			row.GetColumn((i*3)+1, out Phase1_PosCell[i]);
			row.GetColumn((i*3)+2, ref strTemp );
			// Text such as "0_90_0" splits into three parts and becomes (0, 90, 0). Fewer than
			// three parts make the indexing throw, and a part that is not a number makes
			// float.Parse throw; either one stops the whole load.
			strArray = strTemp.Split('_');
			// InvariantCulture makes '.' the decimal separator whatever the device locale, so
			// "1.5" is not misread where ',' is the separator.
			Phase1_Rotation[i] = new Vector3( float.Parse(strArray[0], CultureInfo.InvariantCulture), float.Parse(strArray[1], CultureInfo.InvariantCulture), float.Parse(strArray[2], CultureInfo.InvariantCulture) );
			row.GetColumn((i*3)+3, ref strTemp );
			strArray = strTemp.Split('_');
			Phase1_Position[i] = new Vector3( float.Parse(strArray[0], CultureInfo.InvariantCulture), float.Parse(strArray[1], CultureInfo.InvariantCulture), float.Parse(strArray[2], CultureInfo.InvariantCulture) );
		}
		for ( int i = 0; i < 3; i++ )
		{
			// Phase 2 starts at column 10: slot 0 uses columns 10, 11 and 12, and slot 2 uses 16,
			// 17 and 18.
			row.GetColumn((i*3)+10, out Phase2_PosCell[i]);
			row.GetColumn((i*3)+11, ref strTemp );
			strArray = strTemp.Split('_');
			Phase2_Rotation[i] = new Vector3( float.Parse(strArray[0], CultureInfo.InvariantCulture), float.Parse(strArray[1], CultureInfo.InvariantCulture), float.Parse(strArray[2], CultureInfo.InvariantCulture) );
			row.GetColumn((i*3)+12, ref strTemp );
			strArray = strTemp.Split('_');
			Phase2_Position[i] = new Vector3( float.Parse(strArray[0], CultureInfo.InvariantCulture), float.Parse(strArray[1], CultureInfo.InvariantCulture), float.Parse(strArray[2], CultureInfo.InvariantCulture) );
		}
	}
}

public class TableRaid_Boss_Pos : NrTSingleton<TableRaid_Boss_Pos>
{
	private bool _isLoaded = false;

	private Dictionary<int, NrTableRaid_Boss_Pos> _tableRaid_Boss_Pos = new Dictionary<int, NrTableRaid_Boss_Pos>();

	private TableRaid_Boss_Pos()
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
			NrTableRaid_Boss_Pos tr = new NrTableRaid_Boss_Pos();
			tr.SetData(row);
			
			// A kind that repeats keeps its first row.
			if ( _tableRaid_Boss_Pos.ContainsKey(tr.i32Kind) == false )
				_tableRaid_Boss_Pos.Add(tr.i32Kind, tr);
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

	public NrTableRaid_Boss_Pos Get(int kind)
	{
		if (!_tableRaid_Boss_Pos.ContainsKey(kind))
			return null;
		return _tableRaid_Boss_Pos[kind];
	}
}
