/*
 * Loads transcendence cost rows and decides whether an equipment item can go one transcendence
 * step further. Rows are grouped by evolution group, and each group keeps them in file order with
 * no duplicate check. A step lookup returns the first row with that step, and the next-step lookup
 * returns whichever row follows it in the file. IsItemTranscend combines this table with
 * ItemManager and the equipment evolution links to find the row for the item's next step.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Teldetec.COMMON;
using foundation;

/// <summary>
/// Item 초월 [Transcendence] Table Data
/// </summary>
public class NrTableItem_Transcendence
{
	public short i16EvolutionGroup;				// Equipment
	public byte byItemRank;						// Equipment
	public Int64 i64Need_Gold;					// Equipment	// 필요 골드
	public byte byTranscendenceStep;        // 초월단계 
	/// <summary>
	/// Slot 0 and slot 1 each pair an item unique with the count from the matching index in
	/// i64Need_ItemNum, read from the NEED_ITEM_*_0 and NEED_ITEM_*_1 columns.
	/// </summary>
	public Int32[] i32Need_ItemUnique = new Int32[2];	// 필요한 스킬북 or 장비
	public Int64[] i64Need_ItemNum = new Int64[2];
	
	public NrTableItem_Transcendence()
	{
		
	}
	
	public void SetData(ValtaNix.NDataReader.Row row)
	{
		row.GetColumn((int)eTable_Transcendence.EVOLUTIONGROUP, ref i16EvolutionGroup);
		row.GetColumn((int)eTable_Transcendence.ITEMRANK, ref byItemRank);
		row.GetColumn((int)eTable_Transcendence.NEED_ITEM_UNIQUE_0, out i32Need_ItemUnique[0]);
		row.GetColumn((int)eTable_Transcendence.NEED_ITEM_NUM_0, ref i64Need_ItemNum[0]);
		row.GetColumn((int)eTable_Transcendence.NEED_ITEM_UNIQUE_1, out i32Need_ItemUnique[1]);
		row.GetColumn((int)eTable_Transcendence.NEED_ITEM_NUM_1, ref i64Need_ItemNum[1]);
		row.GetColumn((int)eTable_Transcendence.NEED_GOLD, ref i64Need_Gold);
		row.GetColumn((int)eTable_Transcendence.TRANSCENDENCE_STEP, ref byTranscendenceStep);

	}
}

public class Item_Transcendence_Group
{
	List<NrTableItem_Transcendence> m_ListItemTranscendence = new List<NrTableItem_Transcendence>();
	public Item_Transcendence_Group() {}
	
	/// <summary>
	/// There is no duplicate check. Two rows with the same step both stay, and
	/// GetItem_Transcendence only ever returns the first.
	/// </summary>
	public void Add(NrTableItem_Transcendence _Item_Transcendence)
	{
		m_ListItemTranscendence.Add(_Item_Transcendence);
	}

	public NrTableItem_Transcendence GetItem_Transcendence(byte byTranscendenceStep)
	{
		for (int i = 0; i < m_ListItemTranscendence.Count; ++i)
		{
			if(m_ListItemTranscendence[i].byTranscendenceStep != byTranscendenceStep)
				continue;

			return m_ListItemTranscendence[i];
		}
		return null;
	}

	/// <summary>
	/// Returns the row stored right after the first row with the given step, not a row looked up by
	/// step + 1. The result is therefore correct only if the file lists steps in order. Returns
	/// null when the step is missing or is held by the last row.
	/// </summary>
	public NrTableItem_Transcendence GetNextItem_Transcendence(byte byTranscendenceStep)
	{
		for (int i = 0; i < m_ListItemTranscendence.Count; ++i)
		{
			if(m_ListItemTranscendence[i].byTranscendenceStep != byTranscendenceStep)
				continue;

			if (i + 1 >= m_ListItemTranscendence.Count)
			{
				return null;
			}
			else
			{
				return m_ListItemTranscendence[i + 1];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the highest byItemRank across the group's rows, or 0 for an empty group.
	/// </summary>
	public byte GetMaxTranscendenceRank()
	{
		byte byMaxRank = 0;
		for(int i = 0; i < m_ListItemTranscendence.Count; ++i)
		{
			if(byMaxRank < m_ListItemTranscendence[i].byItemRank)
			{
				byMaxRank = m_ListItemTranscendence[i].byItemRank;
			}
		}
		
		return byMaxRank;
	}
}

public class TableItem_Transcendence : NrTSingleton<TableItem_Transcendence>
{
	Dictionary<short, Item_Transcendence_Group> m_DicItemTranscendenceGroup = new Dictionary<short, Item_Transcendence_Group>();
	
	#region Initialize & Get
	private TableItem_Transcendence()
	{
		
	}
	
	public bool Initialize()
	{
		return true;
	}
	
	private void			CommonParse(ValtaNix.NDataReader dr)
	{
		
		if( ! dr.BeginSection("[Table]") )
			return ;
		
		foreach(ValtaNix.NDataReader.Row row in dr)
		{
			NrTableItem_Transcendence sdo = new NrTableItem_Transcendence();
			
			sdo.SetData(row);
			if (!m_DicItemTranscendenceGroup.ContainsKey(sdo.i16EvolutionGroup))
			{
				Item_Transcendence_Group item_Transcendence = new Item_Transcendence_Group();
				m_DicItemTranscendenceGroup.Add(sdo.i16EvolutionGroup, item_Transcendence);
			}
			// Rows are added in file order, which GetNextItem_Transcendence depends on.
			m_DicItemTranscendenceGroup[sdo.i16EvolutionGroup].Add(sdo);
		}
	}
	
	private bool _isLoaded = false;
	public void LoadTXT(string strRootPath,  string filepath)
	{
		if( _isLoaded ) return ;
		ValtaNix.NDataReader _dr = new ValtaNix.NDataReader();

		if( MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref _dr) )
		{
			CommonParse(_dr);
		}
		
		_isLoaded = true;
	}
	#endregion 
	
	public NrTableItem_Transcendence GetItem_Transcendence(short i16EvolutionGroup, byte byTranscendenceStep)
	{
		
		// Returns null for an unknown evolution group.
		if (! m_DicItemTranscendenceGroup.ContainsKey(i16EvolutionGroup))
		{
			return null;
		}
		
		return m_DicItemTranscendenceGroup[i16EvolutionGroup].GetItem_Transcendence(byTranscendenceStep);
	}

	/// <summary>
	/// 현래 초월상단에서 가능 다음 초월단계 데이터를 가져옴
	/// </summary>
	public NrTableItem_Transcendence GetNextItem_Transcendence(short i16EvolutionGroup, byte byTranscendenceStep)
	{
		if (!m_DicItemTranscendenceGroup.ContainsKey(i16EvolutionGroup))
		{
			return null;
		}
		
		return m_DicItemTranscendenceGroup[i16EvolutionGroup].GetNextItem_Transcendence(byTranscendenceStep);
	}

	public byte GetMaxTranscendenceRank(short i16EvoluitionGroup)
	{
		// Returns 0 when the group is unknown.
		if(m_DicItemTranscendenceGroup.ContainsKey(i16EvoluitionGroup))
		{
			return m_DicItemTranscendenceGroup[i16EvoluitionGroup].GetMaxTranscendenceRank();
		}
		return 0;
	}
	/// <summary>
	/// 초월_TALBE에 해당 아이템이 있는지 체크 하는 코드
	/// </summary>
	public bool IsItemTranscend(ITEM clItem)
	{
		// The checks run in order, and any failure returns false. The grade must be at least
		// ANCIENT. An ANCIENT item must not carry state attribute 2L and must have rank exactly
		// 15. The item, and the item it becomes through the TRANS evolution link, must both exist
		// in ItemManager.
		if (clItem.byItemGrade < (byte)eEQUIPMENT_GRADE.EQU_ANCIENT)
			return false;

		if (clItem.byItemGrade == (byte)eEQUIPMENT_GRADE.EQU_ANCIENT && clItem.IsStateAtb(2L))
			return false;

		ITEM_INFO temp = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(clItem.i32ItemUnique);
		if (temp == null)
			return false;

		if (clItem.byItemGrade == (byte)eEQUIPMENT_GRADE.EQU_ANCIENT && clItem.byItemRank != 15)
			return false;

		int i32NextItemUnique = foundation.NrTSingleton<TableItem_Equipment>.Instance.GetNextItemUnique(clItem.i32ItemUnique, TableItem_Evolution_Group_Link.eGROUP_TYPE.TRANS);
		ITEM_INFO nextItemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(i32NextItemUnique);
		if (nextItemInfo == null)
			return false;

		NrTableItem_Transcendence Item_Transcendence;
		byte byTranscendence_Step = clItem.byTranscendenceStep;

		// An ANCIENT item that gets this far has rank 15 and starts transcendence at step 1. Any
		// higher grade asks for its current step plus one, so step 2 looks up step 3.
		if (clItem.byItemGrade == (byte)eEQUIPMENT_GRADE.EQU_ANCIENT && clItem.byItemRank >= 15)
			byTranscendence_Step = 1;
		else
			byTranscendence_Step++;

		// The lookup uses the evolution group of the next item, not the current one. The answer is
		// true exactly when that group has a row for the computed step.
		Item_Transcendence = foundation.NrTSingleton<TableItem_Transcendence>.Instance.GetItem_Transcendence(nextItemInfo.i16EvolutionGroup, byTranscendence_Step);

		if (Item_Transcendence == null)
			return false;

		return true;
	}

	/// <summary>
	/// 초월 단계의 아이템 등급 얻기
	/// </summary>
	/// <param name="i16EvolutionGroup">진화 그룹 인덱스</param>
	/// <param name="byTranscendenceStep">초월 단계</param>
	/// <returns>초월 아이템 등급</returns>
	public byte GetItemRankByTranscendenceStep(short i16EvolutionGroup, byte byTranscendenceStep)
	{
		// Falls back to rank 15 when the group or step has no row; otherwise returns the row's
		// byItemRank.
		NrTableItem_Transcendence clTransItem = GetItem_Transcendence(i16EvolutionGroup, byTranscendenceStep);
		if(clTransItem == null)
		{
			return 15;
		}
		return clTransItem.byItemRank;
	}
}
