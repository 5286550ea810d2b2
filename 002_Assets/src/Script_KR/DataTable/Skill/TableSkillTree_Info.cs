/*
 * Turns each row of a skill tree table into an NrTableSkillTree_Info and indexes it three ways in
 * one pass of CommonParse: by tree group and then TierIndex, by ChangeSkillUnique to its button
 * type, and by tree group to a running total of TierMax. LoadTXT fills these maps once, and the
 * lookup methods only read them, giving null, false or 0 for anything not loaded. GetMaxCount adds
 * a rarity constant from TableCommon_Constant on top of the group total.
 */
using UnityEngine;
using System.Collections.Generic;

using ValtaNix;
using foundation;


public class NrTableSkillTree_Info
{
	public string TreeGroup = string.Empty;					//트리 그룹
	public short  TierID = -1;					//Tier ID
	public string TierBackground = string.Empty;				//Tier 배경
	public short  TierIndex = -1;				//트리 인덱스
	public Teldetec.COMMON.eSKILL_TREE_BUTTON_TYPE	eSkillTreeButtonType;	//버튼 타입
	public short  TierMax;						//단계별 최대 상승값
	public Teldetec.COMMON.eSkillTreeTierType[]	eSkillTierType	=	new Teldetec.COMMON.eSkillTreeTierType[1];		//구성 인덱스
	public short  ChangeSkillUnique;			//골드용 스킬 UNIQUE
	public short[]  LinkedTier_Parent	= new short[10];		//부모 TierID
	public short[]  LinkedTier_Child	= new short[10];		//자식 TierID
	public short[]  LinkedTier_Line		= new short[10];		//필요 트리 선결정보
	public string TierIcon = string.Empty;						//Tier 아이콘 리소스 경
	public string TierExplain = string.Empty;					//Tier 설명

	public void SetData(NDataReader.Row row)
	{
		// Columns are read strictly in order, so the array lengths set the layout: 0 to 5 are the
		// scalar fields, 6 is the single tier type, 7 is ChangeSkillUnique, 8 to 17 are parents,
		// 18 to 27 are children, 28 to 37 are line data, 38 is the icon and 39 is the text.
		// Resizing any array shifts every later column.
		int col = 0;
		row.GetColumn(col++, ref TreeGroup);
		row.GetColumn(col++, ref TierID);
		row.GetColumn(col++, ref TierBackground);
		row.GetColumn(col++, ref TierIndex);
		row.GetColumn(col++, ref eSkillTreeButtonType);
		row.GetColumn(col++, ref TierMax);
		for (int i = 0; i < eSkillTierType.Length; ++i)
			row.GetColumn(col++, ref eSkillTierType[i]);
		row.GetColumn(col++, ref ChangeSkillUnique);
		for (int i = 0; i < LinkedTier_Parent.Length; ++i)
			row.GetColumn(col++, ref LinkedTier_Parent[i]);
		for (int i = 0; i < LinkedTier_Child.Length; ++i)
			row.GetColumn(col++, ref LinkedTier_Child[i]);
		for (int i = 0; i < LinkedTier_Line.Length; ++i)
			row.GetColumn(col++, ref LinkedTier_Line[i]);
		row.GetColumn(col++, ref TierIcon);
		row.GetColumn(col++, ref TierExplain);
	}
}

public class TableSkillTree_Info : NrTSingleton<TableSkillTree_Info>
{
	/// <summary>
	/// The outer key is TreeGroup and the inner key is TierIndex; within a group, the first row
	/// read for a TierIndex wins.
	/// </summary>
	Dictionary<string, Dictionary<short, NrTableSkillTree_Info>> m_DicSkillTreeInfo	= new Dictionary<string, Dictionary<short, NrTableSkillTree_Info>>();
	/// <summary>
	/// Maps each ChangeSkillUnique to the button type, stored as a byte, of the first row that used
	/// it.
	/// </summary>
	Dictionary<short, byte> m_dicChangeSkillUniqueInfo = new Dictionary<short, byte>();
	/// <summary>
	/// Holds, per group, the sum of TierMax over every row whose button type is not GOLD.
	/// </summary>
	Dictionary<string, short> m_dicGroupTierMaxInfo = new Dictionary<string, short>();
	
	bool		_isLoaded		=	false;
	
	TableSkillTree_Info(){}
	public bool Initialize()
	{
		// Only the gold-change lookup is emptied here; the other maps and _isLoaded keep their
		// contents.
		m_dicChangeSkillUniqueInfo.Clear();
		
		return true;
	}


	void CommonParse(NDataReader dr)
	{
		if( !dr.BeginSection("[Table]") )
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableSkillTree_Info cTableInfo = new NrTableSkillTree_Info();
			
			cTableInfo.SetData(row);
			
			if (!m_DicSkillTreeInfo.ContainsKey(cTableInfo.TreeGroup))
			{
				Dictionary<short, NrTableSkillTree_Info> Dic = new Dictionary<short, NrTableSkillTree_Info>();
				m_DicSkillTreeInfo.Add(cTableInfo.TreeGroup, Dic);	//카테고리별 스킬트리 만들기
			}
			
			if (!m_DicSkillTreeInfo[cTableInfo.TreeGroup].ContainsKey(cTableInfo.TierIndex))
				m_DicSkillTreeInfo[cTableInfo.TreeGroup].Add(cTableInfo.TierIndex, cTableInfo); //카테고리내 Tier별 스킬 Table List
			
			if (!m_dicChangeSkillUniqueInfo.ContainsKey(cTableInfo.ChangeSkillUnique))
				m_dicChangeSkillUniqueInfo.Add(cTableInfo.ChangeSkillUnique, (byte)cTableInfo.eSkillTreeButtonType);
			
			if (!m_dicGroupTierMaxInfo.ContainsKey(cTableInfo.TreeGroup))
				m_dicGroupTierMaxInfo.Add(cTableInfo.TreeGroup, 0);
			
			// The sum does not depend on the duplicate checks above, so a row left out of the tier
			// map still adds its TierMax. For example, rows with TierMax 3 and 5 plus a GOLD row
			// with 2 give the group 8.
			if (cTableInfo.eSkillTreeButtonType != Teldetec.COMMON.eSKILL_TREE_BUTTON_TYPE.GOLD)
				m_dicGroupTierMaxInfo[cTableInfo.TreeGroup] += (short)cTableInfo.TierMax;
		}
	}
	public void LoadTXT(string strRootPath, string filepath)
	{
		// Loads at most once; the flag is set even when reading the file fails.
		if(_isLoaded)
			return;

		NDataReader dr = new NDataReader();
		if( MonoPatch.Helper_TxtToGameData( strRootPath, filepath, ref dr) )
			CommonParse(dr);

		_isLoaded		=	true;
	}
	
	public NrTableSkillTree_Info Get(string treeGroup, short tierIndex)
	{
		if (!m_DicSkillTreeInfo.ContainsKey(treeGroup))
			return null;
		if (!m_DicSkillTreeInfo[treeGroup].ContainsKey(tierIndex))
			return null;

		return m_DicSkillTreeInfo[treeGroup][tierIndex];
	}
	
	public NrTableSkillTree_Info[] Get(string treeGroup)
	{
		if (!m_DicSkillTreeInfo.ContainsKey(treeGroup))
			return null;

		// Builds a new array on each call, so callers may alter it freely; its order follows
		// dictionary enumeration, not TierIndex.
		return new List<NrTableSkillTree_Info>(m_DicSkillTreeInfo[treeGroup].Values).ToArray();
	}
	
	public bool IsGoldChangeSkill( short skillUnique )
	{
		if (m_dicChangeSkillUniqueInfo.ContainsKey(skillUnique)
			&& m_dicChangeSkillUniqueInfo[skillUnique] == (byte)Teldetec.COMMON.eSKILL_TREE_BUTTON_TYPE.GOLD)
			return true;
		else
			return false;
	}

	public short GetGroupTierMaxCount(string treeGroup)
	{
		if (!m_dicGroupTierMaxInfo.ContainsKey(treeGroup))
			return 0;
		
		return m_dicGroupTierMaxInfo[treeGroup];
	}
	
	/// <summary>
	/// Adds a constant chosen by rarity to the group total: a total of 8 with a NORMAL constant of
	/// 2 gives 10. Other rarity values add nothing, and an unknown group gives 0.
	/// </summary>
	public short		GetMaxCount( string treeGroup, int rarity )
	{
		if (!m_dicGroupTierMaxInfo.ContainsKey(treeGroup))
			return 0;
		
		short	maxCount	=	m_dicGroupTierMaxInfo[treeGroup];
		
		switch( (Teldetec.COMMON.COMMON_Type.eHERO_RARITY)rarity )
		{
		case Teldetec.COMMON.COMMON_Type.eHERO_RARITY.NORMAL:
			maxCount	+=	(short)TableCommon_Constant.Instance.GetCommonConstantByType((Teldetec.COMMON.eCommonConstantType)Teldetec.COMMON.COMMON_TABLE_NUMERIC_TYPE.SKILLTREE_NORMAL_MAX);
			break;
		case Teldetec.COMMON.COMMON_Type.eHERO_RARITY.RARE:
			maxCount	+=	(short)TableCommon_Constant.Instance.GetCommonConstantByType((Teldetec.COMMON.eCommonConstantType)Teldetec.COMMON.COMMON_TABLE_NUMERIC_TYPE.SKILLTREE_RARE_MAX);
			break;
		case Teldetec.COMMON.COMMON_Type.eHERO_RARITY.LEGEND:
			maxCount	+=	(short)TableCommon_Constant.Instance.GetCommonConstantByType((Teldetec.COMMON.eCommonConstantType)Teldetec.COMMON.COMMON_TABLE_NUMERIC_TYPE.SKILLTREE_LEGEND_MAX);
			break;
		}
		
		return maxCount;
	}
}
