/*
 * Builds two lookups for inscription items. The inscription table maps an item type plus a skill
 * unique to a row, and the cost table maps a quality level to a material and count. Parsing
 * follows the shared pattern: reader, "[Table]" section, a row object per row, then filing by key.
 * Inscription rows are checked against `TableBattle_Skill_Info`, so that table must be loaded
 * first or every row is dropped. Duplicate keys are logged with `Debug.LogError` rather than
 * thrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using foundation;
using MelreLix;

public class NrTableItem_Inscription
{
	public long InscriptionIDX;
	public Teldetec.COMMON.eItem_Type eItemType;
	public long i64SkillUnique;

	public string TextTypeName = string.Empty;
	public string TextKeyName = string.Empty;

	public NrTableItem_Inscription()
    {
	}
	/// <summary>
	/// Reads columns 0 to 2 and the text pair at 14 and 15; columns 3 to 13 are not read here.
	/// </summary>
	public void SetData( ValtaNix.NDataReader.Row row )
    {
		string s32CellData = string.Empty;

		row.GetColumn( 0, ref InscriptionIDX);

		row.GetColumn( 1, ref s32CellData);
		eItemType = NrTSingleton<TableManager>.Instance.GetItemTypeByString(s32CellData);
		row.GetColumn(2, ref i64SkillUnique);

        row.GetColumn(14, ref TextTypeName);
        row.GetColumn(15, ref TextKeyName);
    }
}

/// <summary>
/// Holds the inscription rows of one item type in insertion order.
/// </summary>
public class CItem_Inscription
{
    public CItem_Inscription()
    {
        
    }

    List<NrTableItem_Inscription> m_ListItem_Inscription = new List<NrTableItem_Inscription>();
    /// <summary>
    /// Returns false and leaves the list unchanged when `List.Contains` already finds the entry;
    /// otherwise appends it and returns true.
    /// </summary>
    public bool Add(NrTableItem_Inscription _Item_Inscription)
    {
        if(!m_ListItem_Inscription.Contains(_Item_Inscription))
        {
            m_ListItem_Inscription.Add(_Item_Inscription);
        }
        else
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns the first row with the given skill unique, or null if none has it.
    /// </summary>
    public NrTableItem_Inscription GetItem_Inscription(long i64SkillUnique)
	{
		int i32Count = m_ListItem_Inscription.Count;

        for (int i = 0; i < i32Count; ++i )
        {
            if (m_ListItem_Inscription[i].i64SkillUnique == i64SkillUnique)
            {
                return m_ListItem_Inscription[i];
            }
        }

        return null;
    }
}

public class TableItem_Inscription : NrTSingleton<TableItem_Inscription>
{
	/// <summary>
	/// Keyed by the item type enum cast to int, each entry holding that type's rows.
	/// </summary>
	private Dictionary<int, CItem_Inscription> m_DicItem_Inscription = new Dictionary<int, CItem_Inscription>();

    private TableItem_Inscription()
	{

	}


	public bool Initialize()
	{
		return true;
	}

    /// <summary>
    /// Resource path is "Mobile/ndt/item/" plus the file name.
    /// </summary>
    public string LoadFromResource(string filename)
    {
		string strFilePath = StringBuilder.StringFormat("Mobile/ndt/item/{0}", filename);
		TextAsset textAsset = Resources.Load(strFilePath) as TextAsset;
		return textAsset.text;
    }



    bool _isLoaded = false;
    private void CommonParse(ValtaNix.NDataReader dr)
	{
		if( dr.BeginSection( "[Table]" ) == false )
			return;

		foreach (ValtaNix.NDataReader.Row row in dr)
		{
			NrTableItem_Inscription Item_Inscription = new NrTableItem_Inscription();
			Item_Inscription.SetData(row);

			// A row whose skill is not in the battle skill table is logged and skipped entirely,
			// so it never creates a bucket.
			NrTableBattle_Skill_Info BattleSkillInfo = NrTSingleton<TableBattle_Skill_Info>.Instance.Get(Item_Inscription.i64SkillUnique);
			if (BattleSkillInfo == null)
			{
				string strLog = "TableItem_Inscription Not Find SkillUnique : " + Item_Inscription.i64SkillUnique + " Index : " + Item_Inscription.InscriptionIDX;
				Debug.LogError(strLog);
				continue;
			}

			// Bucket for the item type is created on first use.
			if (false == m_DicItem_Inscription.ContainsKey((int)Item_Inscription.eItemType))
			{
				CItem_Inscription pItem_Inscription = new CItem_Inscription();
				m_DicItem_Inscription.Add((int)Item_Inscription.eItemType, pItem_Inscription);
			}

			// A rejected add is only logged; the row is dropped and parsing continues.
			if (false == m_DicItem_Inscription[(int)Item_Inscription.eItemType].Add(Item_Inscription))
			{
				string strLog = "TableItem_Inscription Overlap SkillUnique : " + Item_Inscription.i64SkillUnique + " Index : " + Item_Inscription.InscriptionIDX;
				Debug.LogError(strLog);
			}
			else
			{

			}
		}
	}

	/// <summary>
	/// This path does not touch `_isLoaded`, so it can parse again after `LoadTXT` has run.
	/// </summary>
	public void Load(string filename)
	{
		ValtaNix.NDataReader dr = new ValtaNix.NDataReader();
		if (!dr.LoadFrom(LoadFromResource(filename)))
			return;

		CommonParse(dr);
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if(_isLoaded)
			return;

		ValtaNix.NDataReader dr = new ValtaNix.NDataReader();

		if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
		{
			CommonParse(dr);
		}

		_isLoaded = true;
	}

	/// <summary>
	/// Same coroutine contract as the other `LoadAsset` methods: no yield on failure, otherwise it
	/// parses, unloads the bundle keeping loaded objects, and yields true once.
	/// </summary>
	public IEnumerator LoadAsset(WWW www, bool error)
	{
		if (error == false)
		{
			ValtaNix.NDataReader dr = new ValtaNix.NDataReader();

			bool _convertResult = MonoPatch.Helper_GameObjectToGameData(www.assetBundle.mainAsset as GameObject, ref dr);
			if (_convertResult == false)
			{
				yield break;
			}

			CommonParse(dr);

			www.assetBundle.Unload(false);
			yield return true;
		}
		yield break;
	}
	/// <summary>
	/// Null if the item type has no bucket, or if the bucket has no row for the skill.
	/// </summary>
	public NrTableItem_Inscription GetItem_Inscription(Teldetec.COMMON.eItem_Type eItemType, long I64SkillUnique)
	{
		if (m_DicItem_Inscription.ContainsKey((int)eItemType))
		{
			return m_DicItem_Inscription[(int)eItemType].GetItem_Inscription(I64SkillUnique);
		}
		return null;
	}
}

/// <summary>
/// One row of the inscription cost table, keyed by quality level.
/// </summary>
public class NrTableItem_InscriptionCost
{
	public int 		i32Quality_Level;
	public byte		iGrade;
	// 재료 정보
	public long 	i64MaterialItemUnique;
	public long 	i64MeaterialItemNum;

	public NrTableItem_InscriptionCost()
    {
	}
	public void SetData( ValtaNix.NDataReader.Row row )
    {
		row.GetColumn( 0, out i32Quality_Level );
		row.GetColumn( 1, ref iGrade );
	
		row.GetColumn( 2, ref i64MaterialItemUnique );
		row.GetColumn( 3, ref i64MeaterialItemNum );
	}
}
public class TableItem_InscriptionCost : NrTSingleton<TableItem_InscriptionCost>
{
	/// <summary>
	/// One cost row per quality level; the first row read for a level wins.
	/// </summary>
	private Dictionary<int, NrTableItem_InscriptionCost> m_DicItem_InscriptionCost = new Dictionary<int, NrTableItem_InscriptionCost>();

    private TableItem_InscriptionCost()
	{

	}


	public bool Initialize()
	{
		return true;
	}

    public string LoadFromResource(string filename)
    {
		string strFilePath = StringBuilder.StringFormat("Mobile/ndt/item/{0}", filename);
		TextAsset textAsset = Resources.Load(strFilePath) as TextAsset;
		return textAsset.text;
    }


    bool _isLoaded = false;
	private void CommonParse(ValtaNix.NDataReader dr)
	{
		if( dr.BeginSection( "[Table]" ) == false )
			return;

		foreach (ValtaNix.NDataReader.Row row in dr)
		{
			NrTableItem_InscriptionCost Item_InscriptionCost = new NrTableItem_InscriptionCost();
			Item_InscriptionCost.SetData(row);

			// Later rows with the same quality level are logged and skipped.
			if (false == m_DicItem_InscriptionCost.ContainsKey(Item_InscriptionCost.i32Quality_Level))
				m_DicItem_InscriptionCost.Add(Item_InscriptionCost.i32Quality_Level, Item_InscriptionCost);
			else
			{
				string strLog = "Item_InscriptionCost Overlap Quality_Level : " + Item_InscriptionCost.i32Quality_Level;
				Debug.LogError(strLog);
				continue;
			}
		}
	}

	public void Load(string filename)
	{
		ValtaNix.NDataReader dr = new ValtaNix.NDataReader();
		if (!dr.LoadFrom(LoadFromResource(filename)))
			return;

		CommonParse(dr);
	}
	public void LoadTXT(string strRootPath, string filepath)
	{
		if(_isLoaded)
			return;

		ValtaNix.NDataReader dr = new ValtaNix.NDataReader();

		if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
		{
			CommonParse(dr);
		}

		_isLoaded = true;
	}

	public IEnumerator LoadAsset(WWW www, bool error)
	{
		if (error == false)
		{
			ValtaNix.NDataReader dr = new ValtaNix.NDataReader();

			bool _convertResult = MonoPatch.Helper_GameObjectToGameData(www.assetBundle.mainAsset as GameObject, ref dr);
			if (_convertResult == false)
			{
				yield break;
			}

			CommonParse(dr);

			www.assetBundle.Unload(false);
			yield return true;
		}
		yield break;
	}
	/// <summary>
	/// Despite its name, this looks up the cost row by quality level, returning null if absent.
	/// </summary>
	public NrTableItem_InscriptionCost GetItem_Inscription(int i32Quality_Level)
	{
		if (!m_DicItem_InscriptionCost.ContainsKey(i32Quality_Level))
		{
			return null;
		}

		return m_DicItem_InscriptionCost[i32Quality_Level];
	}
}
