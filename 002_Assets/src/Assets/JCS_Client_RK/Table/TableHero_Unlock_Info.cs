/*
 * Loads the hero unlock table rows into a list and also indexes them by their first linked
 * character kind, then offers lookups by unlock unique, condition, character kind and linked kind.
 * Rows arrive through one of three loaders: a Resources text asset, a text file converted by
 * MonoPatch, or an asset bundle read in a coroutine. All three hand the reader to CommonParse.
 * Parsing runs in two passes, because a row's linked unlock unique can only be resolved once every
 * row is in the list. Lookups other than GetHeroUnlockInfoByEvolve scan the list in file order and
 * return the first match.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using ValtaNix;
using foundation;

public class TableHero_Unlock_Info : NrTSingleton<TableHero_Unlock_Info>
{
	/// <summary>
	/// LoadTXT sets this after its first attempt, even when the conversion fails, so later LoadTXT
	/// calls return at once; Load and LoadAsset neither check nor set it.
	/// </summary>
	private bool	_isLoaded = false;
	
    List<NrTableHero_Unlock_Info>			m_ListHeroUnlockInfo	= new List<NrTableHero_Unlock_Info>();
    /// <summary>
    /// Keyed by i32LinkCharKind[0] only, so a row whose first link is zero or negative has no entry
    /// here.
    /// </summary>
    Dictionary<int, NrTableHero_Unlock_Info> m_DicHeroUnlockInfo	= new Dictionary<int, NrTableHero_Unlock_Info>();


    TableHero_Unlock_Info()
    {
    }

	public bool Initialize()
	{
		return true;
	}

	public string LoadFromResource(string filename)
	{
		string path = MelreLix.StringBuilder.StringFormat("Mobile/ndt/Rune/{0}", filename);
		
		TextAsset textasset = Resources.Load(path) as TextAsset;
		return textasset.text;
	}

	private void CommonParse(NDataReader dr)
	{
		if (false == dr.BeginSection("[Table]"))
			return;
		
		foreach(NDataReader.Row row in dr)
		{
			NrTableHero_Unlock_Info _Hero_Unlock_Info = new NrTableHero_Unlock_Info();
			_Hero_Unlock_Info.SetData ( row );

			m_ListHeroUnlockInfo.Add(_Hero_Unlock_Info);

			// When a first link kind repeats, the earlier row is kept and the later one only
			// produces an error log.
			if (_Hero_Unlock_Info.i32LinkCharKind[0] > 0)
            {
                if (m_DicHeroUnlockInfo.ContainsKey(_Hero_Unlock_Info.i32LinkCharKind[0]) == false)
                {
                    m_DicHeroUnlockInfo.Add(_Hero_Unlock_Info.i32LinkCharKind[0], _Hero_Unlock_Info);
                }
                else
                {
                    Debug.LogError("TableHero_Unlock_Info Fail LinkChar Overlap UnlockUnique : " + _Hero_Unlock_Info.i16UnlockUnique + " LinkCharKind :" + _Hero_Unlock_Info.i32LinkCharKind[0]);
                }
            }
		}

		// Second pass, run after every row is listed: each positive linked kind j gets the unlock
		// unique of the row whose i32CharKind equals it, or 0 when no row has that kind. Example:
		// link kind 300 and a row with i32CharKind 300 and unlock unique 12 give
		// i16LinkUnlockUnique[j] = 12.
		for( int i = 0; i < m_ListHeroUnlockInfo.Count; ++i )
		{
			for (int j = 0; j < m_ListHeroUnlockInfo[i].i32LinkCharKind.Length; ++j)
            {
                if (m_ListHeroUnlockInfo[i].i32LinkCharKind[j] <= 0)
                    continue;

                m_ListHeroUnlockInfo[i].i16LinkUnlockUnique[j] = GetUnlockUniqueByCharKind(m_ListHeroUnlockInfo[i].i32LinkCharKind[j]);
            }
		}
	}

	public void Load(string filename)
	{
		NDataReader dr = new NDataReader();

		if (false == dr.LoadFrom(LoadFromResource(filename)))
		{
			return;
		}

		CommonParse(dr);
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (true == _isLoaded)
			return;
		
		NDataReader dr = new NDataReader();
		
		if ( true == MonoPatch.Helper_TxtToGameData( strRootPath, filepath, ref dr ) )
		{
			CommonParse(dr);
		}
		
		_isLoaded = true;
	}

	public IEnumerator LoadAsset(WWW www, bool error)
	{
		if (true == error)
		{
			yield break;
		}
		
		NDataReader dr = new NDataReader();
		
		bool _convertResult = MonoPatch.Helper_GameObjectToGameData(www.assetBundle.mainAsset as GameObject, ref dr);
		if (false == _convertResult)
		{
			yield break;			
		}
		
		CommonParse(dr);
		
		// Unload(false) releases the bundle but keeps objects already loaded from it; the early
		// exits above leave the bundle loaded.
		www.assetBundle.Unload(false);
		yield return true;
	}

	public List<NrTableHero_Unlock_Info> GetHeroUnlockInfo()
	{
		return m_ListHeroUnlockInfo;
	}

	public NrTableHero_Unlock_Info GetHeroUnlockInfo(short i16UnlockUnique)
	{
		int _Count = m_ListHeroUnlockInfo.Count;
		for( int i = 0; i < _Count; ++i )
		{
			if( m_ListHeroUnlockInfo[i].i16UnlockUnique == i16UnlockUnique )
				return m_ListHeroUnlockInfo[i];
		}	

		return null;
	}

	public NrTableHero_Unlock_Info GetHeroUnlockInfoByCondition(short i16ConditionUnique, short index )
	{
		int _Count = m_ListHeroUnlockInfo.Count;
		for (int i = 0; i < _Count; ++i)
		{
            // Rows whose condition array is too short to hold index are skipped rather than
            // indexed.
            if (m_ListHeroUnlockInfo[i].i16ConditionUnique.Length <= index)
                continue;

            if (m_ListHeroUnlockInfo[i].i16ConditionUnique[index] == i16ConditionUnique)
                return m_ListHeroUnlockInfo[i];
		}

		return null;
	}

	public NrTableHero_Unlock_Info GetHeroUnlockInfoByCharKind(int i32CharKind)
	{
		int _Count = m_ListHeroUnlockInfo.Count;
		for (int i = 0; i < _Count; ++i)
		{
            if (m_ListHeroUnlockInfo[i].i32CharKind == i32CharKind)
                return m_ListHeroUnlockInfo[i];
		}

		return null;
	}

	public short GetUnlockUniqueByCharKind(int i32CharKind)
	{
		int _Count = m_ListHeroUnlockInfo.Count;
		for (int i = 0; i < _Count; ++i)
		{
			if (m_ListHeroUnlockInfo[i].i32CharKind == i32CharKind)
				return m_ListHeroUnlockInfo[i].i16UnlockUnique;
		}

		return 0;
	}

    /// <summary>
    /// Matches the row whose first linked kind equals the argument, not the row's own i32CharKind.
    /// </summary>
    public NrTableHero_Unlock_Info GetHeroUnlockInfoByEvolve(int i32CharKind)
    {
        if (m_DicHeroUnlockInfo.ContainsKey(i32CharKind))
            return m_DicHeroUnlockInfo[i32CharKind];

        return null;
    }
}
