/*
 * Keeps a list of reserved words and reports whether a given ID contains any of them, ignoring
 * case. Entries are lowered when they are read and CheckReservedID lowers its input, so both sides
 * compare in lower case. Loaders feed CommonParse, which appends every row; LoadTXT runs once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MelreLix;
using foundation;
using ValtaNix;



public class NrTableReservedID
{	
	public int			iIndex;							///< id 인덱스
	public string		strReserved_id = string.Empty;	///< 예약어

	public NrTableReservedID() {}

	public void SetData(ValtaNix.NDataReader.Row row)
	{
		row.GetColumn(0, out iIndex);
		row.GetColumn(1, ref strReserved_id);
		// Lowering here lets CheckReservedID compare without lowering every entry on each call.
		strReserved_id = strReserved_id.ToLower();
	}
}

public class TableReservedID : NrTSingleton<TableReservedID>
{
	private bool _isLoaded = false;

	private List<NrTableReservedID> m_ltReservedID = new List<NrTableReservedID>();

	private TableReservedID()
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
			NrTableReservedID TableReservedIDInfo = new NrTableReservedID();
			TableReservedIDInfo.SetData(row);
			// There is no duplicate check: every row is appended, and each call to Load appends
			// the rows again.
			m_ltReservedID.Add(TableReservedIDInfo);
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
			CommonParse( dr );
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
	/// Matches substrings: with the entry "gm", the ID "SuperGM7" becomes "supergm7", contains
	/// "gm", and returns true. A null strID throws on ToLower. Returns false when no entry matches
	/// or the list is empty.
	/// </summary>
	public bool	CheckReservedID(string strID)
	{
		string strTempID = strID.ToLower();
		for(int i = 0, iMax = m_ltReservedID.Count; i < iMax; ++i)
		{
			string strReservedID = m_ltReservedID[i].strReserved_id;
			if(strTempID.Contains(strReservedID) )
				return true;
		}
		return false;
	}
}
