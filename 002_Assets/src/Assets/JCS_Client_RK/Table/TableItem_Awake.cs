/*
 * Loads item awakening rows (success, fail and down rates plus gold, item and stamp costs) and
 * groups them by item type, so that a cost row can be found for a type and an awake level.
 * CommonParse converts each row's type text to an int through TableManager and adds the row to
 * that type's group, creating the group the first time the type appears. IsItemAwake checks an
 * item against the per-grade maximum held by TableItem_Awake_Limit, so that table must be loaded
 * for the check to return true.
 */
using UnityEngine;
using System.Collections.Generic;
using ValtaNix;
using foundation;
using Teldetec.COMMON;
using ICSharpCode.SharpZipLib.BZip2;


public class NrTableItem_Awake
{
	public int				i32ItemType;
	public byte				byAwakeLevel;
	public int				i32Enchant_Value;
	public short			i16Success_Rate;
	public short			i16Fail_Rate;
	public short			i16Down_Rate;
	public long				i64Need_Gold;
	public int				i32Need_ItemUnique;
	public long				i64Need_ItemNum;
	public int				i32Need_StampUnique;
	public long				i64Need_StampNum;

	public void SetData(NDataReader.Row row)
	{
		string _ItemType = string.Empty;

		row.GetColumn(0, ref _ItemType);
		// The type is kept as an int so it can key the group dictionary.
		i32ItemType =(int) TableManager.Instance.GetItemTypeByString(_ItemType);
		row.GetColumn(1, ref byAwakeLevel);
		row.GetColumn(2, out i32Enchant_Value);
		row.GetColumn(3, ref i16Success_Rate);
		row.GetColumn(4, ref i16Fail_Rate);
		row.GetColumn(5, ref i16Down_Rate);
		row.GetColumn(6, ref i64Need_Gold);
		row.GetColumn(7, out i32Need_ItemUnique);
		row.GetColumn(8, ref i64Need_ItemNum);
		row.GetColumn(9, out i32Need_StampUnique);
		row.GetColumn(10, ref i64Need_StampNum);
	}
}

/// <summary>
/// Holds every row of one item type in file order; GetAwakeInfo returns the first row with the
/// requested level, or null.
/// </summary>
public class Item_Awake_Group
{
	private List<NrTableItem_Awake> 				m_ListItemAwake		= new List<NrTableItem_Awake>();

	public void Add(NrTableItem_Awake _Item_Awake)
	{
		m_ListItemAwake.Add(_Item_Awake);
	}

	public NrTableItem_Awake GetAwakeInfo(byte byAwakeLevel)
	{
		int _Count = m_ListItemAwake.Count;
		for (int i = 0; i < _Count; ++i)
		{
			if (m_ListItemAwake[i].byAwakeLevel == byAwakeLevel)
				return m_ListItemAwake[i];
		}

		return null;
	}
}

public class TableItem_Awake : NrTSingleton<TableItem_Awake>
{
	private bool							_isLoaded = false;
	private Dictionary<int, Item_Awake_Group>		m_DicItemAwakeGroup	= new Dictionary<int, Item_Awake_Group>();


    TableItem_Awake()
    {
    }

	public bool Initialize()
	{
		return true;
	}

	private void CommonParse(NDataReader dr)
	{
		if (false == dr.BeginSection("[Table]"))
			return;

		foreach(NDataReader.Row row in dr)
		{
			NrTableItem_Awake _Item_Awake = new NrTableItem_Awake();
			_Item_Awake.SetData(row);

			if (false == m_DicItemAwakeGroup.ContainsKey(_Item_Awake.i32ItemType))
			{
				Item_Awake_Group _New_Item_Awake_Group = new Item_Awake_Group();
				m_DicItemAwakeGroup.Add(_Item_Awake.i32ItemType, _New_Item_Awake_Group);
			}

			m_DicItemAwakeGroup[_Item_Awake.i32ItemType].Add(_Item_Awake);
		}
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

	public NrTableItem_Awake GetAwakeInfo(int i32ItemType, byte byAwakeLevel)
	{
		if (m_DicItemAwakeGroup.ContainsKey(i32ItemType))
		{
			 return m_DicItemAwakeGroup[i32ItemType].GetAwakeInfo(byAwakeLevel);
		}

		return null;
	}

    public bool IsItemAwake(ITEM clItem)
    {
        ITEM_INFO item_info = ItemManager.Instance.GetItemInfo(clItem.i32ItemUnique);
        if (item_info == null)
            return false;

        // A grade missing from the limit table yields 0, and because a byte level is never below 0
        // the method then returns false. Example: with a limit of 5, level 4 returns true and
        // level 5 returns false.
        byte ItemLimit = TableItem_Awake_Limit.Instance.GetItemLimit(clItem.byItemGrade);
        if (clItem.byAwakeLevel >= ItemLimit)
            return false;
        return true;
    }
}
