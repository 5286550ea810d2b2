/*
 * Parses the material item table. Each row is registered with `ItemManager` as an `ITEM_INFO`, and
 * a `MaterialInfo` record is filed under its type group. The row object is also kept in a flat
 * list whose order is used as a sort index. Lookups are by type group and item unique, or by
 * position in load order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using foundation;

public class NrTableItem_Material
{
	public int i32ItemUnique = 0;
	public NrTableItem_Material()
	{
	}
	/// <summary>
	/// Fills three outputs from one row: `ItemInfo` gets the shared item fields, `materialInfo`
	/// gets grouping and ordering fields, and `i32ItemUnique` is kept on this object for later
	/// index lookups.
	/// </summary>
	public void SetData( ValtaNix.NDataReader.Row row, ref Teldetec.COMMON.ITEM_INFO ItemInfo, ref MaterialInfo materialInfo)
	{
		string strTypeName = string.Empty;
		string strKeyName = string.Empty;

		row.GetColumn( 0, out i32ItemUnique );
		ItemInfo.i32ItemUnique = i32ItemUnique;

		materialInfo.ItemUnique = i32ItemUnique;

		row.GetColumn(1, ref strTypeName);
		ItemInfo.eItemType = NrTSingleton<TableManager>.Instance.GetItemTypeByString(strTypeName);

		row.GetColumn(2, ref strTypeName);
		row.GetColumn(3, ref strKeyName);
		ItemInfo.strName = NrTSingleton<TableText>.Instance.GetText(strTypeName, strKeyName);

		row.GetColumn(5, ref strTypeName);
		ItemInfo.i64ItemAtb = NrTSingleton<AtbManger>.Instance.GetItemAtbValue(strTypeName);

		row.GetColumn(6, ref strTypeName);
		row.GetColumn(7, ref strKeyName);
		ItemInfo.strExplain = NrTSingleton<TableText>.Instance.GetText(strTypeName, strKeyName);

		row.GetColumn( 8, ref ItemInfo.strIconFile );
		ItemInfo.strIconFile_F = ItemInfo.strIconFile;

		// Columns 9 to 12 hold the material's type group, its group text pair and its list order.
		row.GetColumn( 9, ref materialInfo.TypeGroup );
		row.GetColumn( 10, ref materialInfo.TextGroupType );
		row.GetColumn( 11, ref materialInfo.TextGroupKey );
		row.GetColumn( 12, ref materialInfo.ListOrder );

		row.GetColumn( 13, ref strTypeName );
		row.GetColumn( 14, ref strKeyName );

		if (strTypeName != string.Empty && strKeyName != "0")
		{
			ItemInfo.strPlace = NrTSingleton<TableText>.Instance.GetText(strTypeName, strKeyName);
		}
		row.GetColumn( 15, out ItemInfo.i32Param[0] );
		row.GetColumn( 16, out ItemInfo.i32Param[1] );
		row.GetColumn( 17, out ItemInfo.i32Param[2] );
		row.GetColumn( 18, ref ItemInfo.byItemGrade );

		// Only the key is read here; the text type reused is the one from column 13. The compose
		// text is set under the same non-empty type and non-"0" key rule as the place text.
		row.GetColumn( 19, ref strKeyName );
		if (strTypeName != string.Empty && strKeyName != "0")
		{
			ItemInfo.strTextKeyCompose = NrTSingleton<TableText>.Instance.GetText(strTypeName, strKeyName);
		}
	}
}

/// <summary>
/// Per-material grouping record. `ItemCount` is not filled by this table's parse.
/// </summary>
public class MaterialInfo
{
	public int ItemUnique = 0;
	public long ItemCount = 0;
	public byte TypeGroup = 0;
	public byte ListOrder = 0;

	public string TextGroupType = string.Empty;
	public string TextGroupKey = string.Empty;

	public MaterialInfo()
	{
	}
};

public class TableItem_Material : NrTSingleton<TableItem_Material>
{
	/// <summary>
	/// Material records grouped by type group, each list in load order.
	/// </summary>
	private Dictionary<byte, List<MaterialInfo>> _dicMaterialInfo = new Dictionary<byte, List<MaterialInfo>>();
	private List<NrTableItem_Material> m_ListItem_Material = new List<NrTableItem_Material>();

	private TableItem_Material()
    {

    }
    
    
    bool _isLoaded = false;
	private void CommonParse(ValtaNix.NDataReader dr)
    {
        if( dr.BeginSection( "[Table]" ) == false )
            return;

        foreach (ValtaNix.NDataReader.Row row in dr)
        {
			Teldetec.COMMON.ITEM_INFO ItemInfo = new Teldetec.COMMON.ITEM_INFO();
			MaterialInfo materialInfo = new MaterialInfo();
			NrTableItem_Material temp = new NrTableItem_Material();
			temp.SetData(row, ref ItemInfo, ref materialInfo);

            NrTSingleton<ItemManager>.Instance.AddItemInfo(ref ItemInfo);
			// The same `MaterialInfo` instance is filed in the dictionary that was just filled by
			// `SetData`.
			_addDicMaterialInfo(materialInfo);
			m_ListItem_Material.Add(temp);
        }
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

	public Dictionary<byte, List<MaterialInfo>> GetAllMaterialInfo()
	{
		return _dicMaterialInfo;
	}
	public List<NrTableItem_Material> GetAllTableMaterialInfo()
	{
		return m_ListItem_Material;
	}
	
	/// <summary>
	/// Returns the first record in the given type group with the matching item unique, or null if
	/// the group or item is absent.
	/// </summary>
	public MaterialInfo GetMaterialInfo_ByGroupType(byte byGroupType, int i32ItemUnique)
	{
		if (_dicMaterialInfo.ContainsKey(byGroupType))
		{
			for (int i = 0; i < _dicMaterialInfo[byGroupType].Count; ++i)
			{
				if (_dicMaterialInfo[byGroupType][i].ItemUnique == i32ItemUnique)
					return _dicMaterialInfo[byGroupType][i];
			}
		}
		return null;
	}
	public Teldetec.COMMON.eMAKE_SKILL_TYPE GetItemType(int ItemUnique)
	{
		return Teldetec.COMMON.eMAKE_SKILL_TYPE.ITEM_SKILL_NO;
	}

	/// <summary>
	/// Creates the group's list on first use. A record already in the list is not added twice.
	/// </summary>
	private void _addDicMaterialInfo(MaterialInfo materialInfo)
	{
		if (_dicMaterialInfo.ContainsKey(materialInfo.TypeGroup))
		{
			if (!_dicMaterialInfo[materialInfo.TypeGroup].Contains(materialInfo))
				_dicMaterialInfo[materialInfo.TypeGroup].Add(materialInfo);
		}
		else
		{
			List<MaterialInfo> ListItem = new List<MaterialInfo>();
			ListItem.Add(materialInfo);
			_dicMaterialInfo.Add(materialInfo.TypeGroup, ListItem);
		}
    }

	/// <summary>
	/// Returns the material's position in load order (0 for the first row), or 1000 when the unique
	/// is not in the table.
	/// </summary>
	public int GetAddCount(int i32ItemUnique)
	{
		int MaxCount = 1000;

		for (int i = 0; i < m_ListItem_Material.Count; ++i)
		{
			if (m_ListItem_Material[i].i32ItemUnique != i32ItemUnique)
				continue;

			return i;
		}

		return MaxCount;
	}
}
