/*
 * Loads the skill upgrade cost table and groups its rows by hero grade, with each grade holding a
 * Skill_Upgrade list in file order. A second map keeps the first row seen for each skill level,
 * regardless of grade. GetSkillUpgrade and GetMaxSkillLevel go through the grade lists, while
 * GetNeedGold reads only the level map.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using ValtaNix;
using foundation;

public class NrTableSkill_Upgrade
{
	public byte 		byHeroGrade;
	public byte 		bySkillLevel;
	public Int64 		i64NeedGold;
	public int 			i32NeedActionPower;
	
	public NrTableSkill_Upgrade(){}

	public void SetData(NDataReader.Row row)
	{
		row.GetColumn( 0, ref byHeroGrade );
		row.GetColumn( 1, ref bySkillLevel );
		row.GetColumn( 2, ref i64NeedGold );
		row.GetColumn( 3, out i32NeedActionPower );
	}
	
	
}

/// <summary>
/// Holds the row list for one hero grade; lookups scan it in order and return the first row with
/// the wanted skill level, or null.
/// </summary>
public class Skill_Upgrade
{
	List<NrTableSkill_Upgrade> m_ListSkillUpgrade = new List<NrTableSkill_Upgrade> ();
	
	public Skill_Upgrade(){}
	
	public void Add(NrTableSkill_Upgrade _SkillUpgrade)
	{
		m_ListSkillUpgrade.Add (_SkillUpgrade);
	}
	
	public NrTableSkill_Upgrade GetSkillUpgrade(byte bySkillLevel)
	{
		for (int i=0; i<m_ListSkillUpgrade.Count; i++)
		{
			if (m_ListSkillUpgrade[i].bySkillLevel != bySkillLevel)
				continue;
			
			return m_ListSkillUpgrade[i];
		}
		return null;
	}
	
	/// <summary>
	/// Hands out the list itself, so any change the caller makes alters the table.
	/// </summary>
	public List<NrTableSkill_Upgrade> GetSkillList()
	{
		return m_ListSkillUpgrade;
	}
}

public class TableSkill_Upgrade : NrTSingleton<TableSkill_Upgrade>
{
	Dictionary<byte, Skill_Upgrade> m_DicSkillUpgrade 	= new Dictionary<byte, Skill_Upgrade>();
	
	//필요 액션포인트를 구하기 위한 Dic
	Dictionary<byte, NrTableSkill_Upgrade> m_DicTableSkillUpgrade 	= new Dictionary<byte, NrTableSkill_Upgrade>();
	
	bool _isLoaded = false;
	
	TableSkill_Upgrade(){}
	public bool Initialize()
	{
		return true;
	}
	
	
	void CommonParse(NDataReader dr)
	{
		if (dr.BeginSection ("[Table]") == false)
				return;
			
		foreach (NDataReader.Row row in dr)
		{
			NrTableSkill_Upgrade cTableInfo = new NrTableSkill_Upgrade();
			
			cTableInfo.SetData(row);
			
			if (!m_DicSkillUpgrade.ContainsKey(cTableInfo.byHeroGrade))
			{
				Skill_Upgrade SkillUpgrade = new Skill_Upgrade();
				m_DicSkillUpgrade.Add(cTableInfo.byHeroGrade, SkillUpgrade);
			}
			
			m_DicSkillUpgrade[cTableInfo.byHeroGrade].Add(cTableInfo);
			
			if (!m_DicTableSkillUpgrade.ContainsKey(cTableInfo.bySkillLevel))
				m_DicTableSkillUpgrade.Add(cTableInfo.bySkillLevel, cTableInfo);
			
		}
	}
	public void LoadTXT(string strRootPath, string filepath)
	{
		// Loads at most once, and the flag is set even if the file could not be read.
		if(_isLoaded)
			return;

		NDataReader dr = new NDataReader();
		if( MonoPatch.Helper_TxtToGameData( strRootPath, filepath, ref dr) )
			CommonParse(dr);
		
		_isLoaded		=	true;
	}
	
	public NrTableSkill_Upgrade GetSkillUpgrade(byte byHeroGrade, byte bySkillLevel)
	{
		if (m_DicSkillUpgrade.ContainsKey(byHeroGrade))
			return m_DicSkillUpgrade[byHeroGrade].GetSkillUpgrade(bySkillLevel);
		else
			return null;
	}
	
	public byte GetMaxSkillLevel(byte byHeroGrade)
	{
		if (m_DicSkillUpgrade.ContainsKey(byHeroGrade))
		{
			byte 	m_MaxSkillLevel = 0;

			// Takes the skill level of the last row stored for the grade, which is the highest
			// only when the table lists levels in ascending order.
			m_MaxSkillLevel = m_DicSkillUpgrade[byHeroGrade].GetSkillList()[m_DicSkillUpgrade[byHeroGrade].GetSkillList().Count -1].bySkillLevel;
			
			return m_MaxSkillLevel;
		}
		else
			return 0;
	}
	
	/// <summary>
	/// Depends on skill level alone, so the first row read for that level, whatever its grade,
	/// decides the gold; an unknown level gives 0.
	/// </summary>
	public Int64 GetNeedGold(byte bySkillLevel, int _index)
	{
		if (m_DicTableSkillUpgrade.ContainsKey(bySkillLevel))
			return m_DicTableSkillUpgrade[bySkillLevel].i64NeedGold;
		else
			return 0;
	}
}
