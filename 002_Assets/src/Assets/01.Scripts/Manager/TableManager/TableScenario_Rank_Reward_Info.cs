/*
 * Loads scenario rank reward rows and groups them by rank group, each group holding reward
 * thresholds measured in rank points. CommonParse creates a Scenario_Rank_Reward_Info for each new
 * group index and passes each row to its Add, which rejects a repeated point threshold.
 * TableScenario_Rank_Reward_Info's lookups find the group and delegate to that group's threshold
 * search, next-reward search or full list; an unknown group yields null. Both searches walk the
 * list in file order, so their results depend on how rows within a group are ordered.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ValtaNix;

//////////////////////////////////////////////////////////////////////////////////
/// have Table_ScenarioRankReward_Info dataMember
public class NrTableScenario_Rank_Reward_Info
{
	public short          i16Rank_Group_Index;       // 스테이지 그룹 랭크 고유번호
	public int            i32Need_Rank_Point;        // 필요한 유니크 랭킹점수
	public int            i32Reward_Item_Unique;     // 보상아이템 유니크
	public long           i64Reward_Item_Value;      // 보상아이템 갯수

	public void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, ref i16Rank_Group_Index);
		row.GetColumn(1, out i32Need_Rank_Point);
		row.GetColumn(2, out i32Reward_Item_Unique);
		row.GetColumn(3, ref i64Reward_Item_Value);
	}
}

public class Scenario_Rank_Reward_Info
{
	/// <summary>
	/// Kept in the order rows were added; no sorting is done.
	/// </summary>
	private List<NrTableScenario_Rank_Reward_Info> m_ListScenario_Rank_Reward_Info = new List<NrTableScenario_Rank_Reward_Info>();

	public void Add( NrTableScenario_Rank_Reward_Info _Scenario_Rank_Reward_Info)
	{
		for ( int i = 0; i < m_ListScenario_Rank_Reward_Info.Count; i++)
		{
			// A second row with the same needed points is logged as an error and dropped, so the
			// first row for a threshold stays.
			if (m_ListScenario_Rank_Reward_Info[i].i32Need_Rank_Point == _Scenario_Rank_Reward_Info.i32Need_Rank_Point )
			{
				Debug.LogError("NrTableScenario_Rank_Reward_Info SetData Fail Rank_Group_Index :" + _Scenario_Rank_Reward_Info.i16Rank_Group_Index + " Need_Rank_Poiint : " + _Scenario_Rank_Reward_Info.i32Need_Rank_Point);
				return;
			}
		}
		m_ListScenario_Rank_Reward_Info.Add(_Scenario_Rank_Reward_Info);
	}

	/// <summary>
	/// Returns the first entry whose needed points are at least the given value. Example with
	/// entries 100, 200, 300 in that order: 150 gives 200, 300 gives 300, and 350 gives null.
	/// </summary>
	public NrTableScenario_Rank_Reward_Info GetScenario_Rank_Reward_Info( int i32Need_Rank_Point )
	{
		for ( int i = 0; i < m_ListScenario_Rank_Reward_Info.Count; i++)
		{
			if (m_ListScenario_Rank_Reward_Info[i].i32Need_Rank_Point >= i32Need_Rank_Point )
			{
				return m_ListScenario_Rank_Reward_Info[i];
			}
		}
		return null;
	}

	public NrTableScenario_Rank_Reward_Info Get_Next_Scenario_Rank_Reward_Info( int i32RankPoint)
	{
		// A value of 0 returns the first entry, or null for an empty group.
		if (i32RankPoint == 0)
		{
			if (m_ListScenario_Rank_Reward_Info.Count > 0)
			{
				return m_ListScenario_Rank_Reward_Info[0];
			}
			return null;
		}
		// Otherwise the value must equal some entry's needed points exactly, and the entry after
		// it is returned. With 100, 200, 300: 200 gives 300, 300 gives null because it is last,
		// and 150 gives null because no threshold matches.
		for ( int i = 0; i < m_ListScenario_Rank_Reward_Info.Count; i++)
		{
			if (m_ListScenario_Rank_Reward_Info[i].i32Need_Rank_Point == i32RankPoint )
			{
				if (m_ListScenario_Rank_Reward_Info.Count > i + 1)
				{
					return m_ListScenario_Rank_Reward_Info[i + 1];
				}
				else
				{
					return null;
				}
			}
		}
		return null;
	}

	public List<NrTableScenario_Rank_Reward_Info> GetScenario_Rank_Reward_Info()
	{
		// The stored list itself is returned, so changes made by a caller alter the group.
		return m_ListScenario_Rank_Reward_Info;
	}
}

public class TableScenario_Rank_Reward_Info : foundation.NrTSingleton<TableScenario_Rank_Reward_Info>
{
    private bool _isLoaded;

	/// <summary>
	/// One group object per rank group index, created the first time that index appears in
	/// CommonParse.
	/// </summary>
	private Dictionary<short, Scenario_Rank_Reward_Info> m_DicScenario_Rank_Reward_Info = new Dictionary<short, Scenario_Rank_Reward_Info>();
    
	private TableScenario_Rank_Reward_Info() {}

	public bool Initialize()
    {
        return true;
    }

    public string LoadFromResource(string filename)
    {
        // Reads from the same Rune resource folder as the rune tables.
        string resourcePath = MelreLix.StringBuilder.StringFormat("Mobile/ndt/Rune/{0}", filename);		
		TextAsset textAsset = Resources.Load(resourcePath) as TextAsset;
        string str = textAsset.text;
        return str;
    }

    void CommonParse( NDataReader dr )
    {
        if (false == dr.BeginSection("[Table]")) {
            return;
        }

        foreach (NDataReader.Row row in dr)
        {
            NrTableScenario_Rank_Reward_Info _Scenario_Rank_Reward_Info = new NrTableScenario_Rank_Reward_Info();      
			_Scenario_Rank_Reward_Info.SetData(row);
            
            if (!m_DicScenario_Rank_Reward_Info.ContainsKey(_Scenario_Rank_Reward_Info.i16Rank_Group_Index))
			{
				Scenario_Rank_Reward_Info _Scenario_Rank = new Scenario_Rank_Reward_Info();
                m_DicScenario_Rank_Reward_Info.Add(_Scenario_Rank_Reward_Info.i16Rank_Group_Index, _Scenario_Rank);
			}
			// Every row is offered to its group; duplicate thresholds are filtered inside Add
			// rather than here.
			m_DicScenario_Rank_Reward_Info[_Scenario_Rank_Reward_Info.i16Rank_Group_Index].Add(_Scenario_Rank_Reward_Info);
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
        if (this._isLoaded)
            return;

        NDataReader dr = new NDataReader();
        if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
        {
            CommonParse(dr);
        }

        this._isLoaded = true;
    }

    public IEnumerator LoadAsset(WWW www, bool error)
    {
        if (error)
            yield break;

        NDataReader dr = new NDataReader();
        bool _convertResult = MonoPatch.Helper_GameObjectToGameData((www.assetBundle.mainAsset as GameObject), ref dr);
        if (!_convertResult)
            yield break;

        CommonParse(dr);

        www.assetBundle.Unload(false);

        yield return true;
    }

	public NrTableScenario_Rank_Reward_Info GetScenario_Rank_Reward_Info(short i16Rank_Group_Index, int i32Need_Rank_Point)
    {
		if (!m_DicScenario_Rank_Reward_Info.ContainsKey(i16Rank_Group_Index))
            return null;

		return m_DicScenario_Rank_Reward_Info[i16Rank_Group_Index].GetScenario_Rank_Reward_Info(i32Need_Rank_Point);
    }

	public NrTableScenario_Rank_Reward_Info Get_Next_Scenario_Rank_Reward_Info(short i16Rank_Group_Index, int i32RankPoint)
	{
		if (!m_DicScenario_Rank_Reward_Info.ContainsKey(i16Rank_Group_Index))
			return null;

		return m_DicScenario_Rank_Reward_Info[i16Rank_Group_Index].Get_Next_Scenario_Rank_Reward_Info(i32RankPoint);
	}

	public List<NrTableScenario_Rank_Reward_Info> GetScenario_Rank_Reward_Info(short i16Rank_Group_Index)
	{
		if (m_DicScenario_Rank_Reward_Info.ContainsKey(i16Rank_Group_Index))
			return m_DicScenario_Rank_Reward_Info[i16Rank_Group_Index].GetScenario_Rank_Reward_Info();
		return null;
	}
}
