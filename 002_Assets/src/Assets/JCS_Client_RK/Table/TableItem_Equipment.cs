/*
 * Parses equipment rows into ITEM_INFO entries registered with ItemManager and into
 * NrTableItem_Equipment records, which are then indexed two ways. Every record joins an
 * Item_Equipment pool keyed by evolution group; a pool can draw a record at random, weighted by
 * i32GetProbability, or pick one by set group. Records whose ITEM_INFO reports the WEAPON rank
 * type are also stored in a grade, item type and set group tree for direct lookup.
 * GetNextItemUnique chains ItemManager, TableItem_Evolution_Group_Link and the evolution-group
 * pools, so all three must be loaded before it is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using ValtaNix;
using System;
using foundation;
using Teldetec.COMMON;

public class NrTableItem_Equipment
{
	public int		i32ItemUnique;
	public short	i16EvolutionGroup;
	public int		i32GetProbability;
	public int		i32SetChangeGetRate;
	public byte		bySetGroup = 0;
	public byte		bySeason = 0;

    /// <summary>
    /// Columns 4, 7 and 8 are skipped. The other columns go to ITEM_INFO fields, and the evolution
    /// group, set group and season are also copied into this record.
    /// </summary>
    public void SetData(NDataReader.Row row, ref ITEM_INFO ItemInfo)
    {
        string strParse = string.Empty;
        string strValue = string.Empty;
        float fValue = 0.0f;

        row.GetColumn(0, out ItemInfo.i32ItemUnique);
        i32ItemUnique = ItemInfo.i32ItemUnique;

        row.GetColumn(1, ref strParse);
        ItemInfo.eItemType = TableManager.Instance.GetItemTypeByString(strParse);

        row.GetColumn(2, ref strParse);
        row.GetColumn(3, ref strValue);
        ItemInfo.strName = TableText.Instance.GetText(strParse, strValue);

        row.GetColumn(5, ref ItemInfo.strIconFile);
        row.GetColumn(6, ref ItemInfo.strIconFile_F);

        row.GetColumn(9, ref ItemInfo.i16UseLevel);
        row.GetColumn(10, ref ItemInfo.byItemGrade);

        row.GetColumn(11, out ItemInfo.i32MinAttack);
        row.GetColumn(12, out ItemInfo.i32MaxAttack);
        row.GetColumn(13, out ItemInfo.i32PhyDefense);
        row.GetColumn(14, out ItemInfo.i32MagDefense);

        row.GetColumn(15, ref strParse);
        // Each of the three fixed options reads a type name and converts it to an option type
        // byte. The float column that follows is turned into an int base value through
        // TableItem_Option_Type, and the current value starts equal to that base.
        ItemInfo._ItemFixedOption[0].byOptionType = (byte)TableManager.Instance.GetItemOptionTypeByString(strParse);

        row.GetColumn(16, ref fValue);
        ItemInfo._ItemFixedOption[0].i32BaseOptionValue = TableItem_Option_Type.Instance.GetCalcValueByItemOptionType((eItemOption_Type)ItemInfo._ItemFixedOption[0].byOptionType, fValue);
        ItemInfo._ItemFixedOption[0].i32OptionValue = ItemInfo._ItemFixedOption[0].i32BaseOptionValue;


        row.GetColumn(17, ref strParse);
        ItemInfo._ItemFixedOption[1].byOptionType = (byte)TableManager.Instance.GetItemOptionTypeByString(strParse);

        row.GetColumn(18, ref fValue);
        ItemInfo._ItemFixedOption[1].i32BaseOptionValue = TableItem_Option_Type.Instance.GetCalcValueByItemOptionType((eItemOption_Type)ItemInfo._ItemFixedOption[1].byOptionType, fValue);
        ItemInfo._ItemFixedOption[1].i32OptionValue = ItemInfo._ItemFixedOption[1].i32BaseOptionValue;


        row.GetColumn(19, ref strParse);
        ItemInfo._ItemFixedOption[2].byOptionType = (byte)TableManager.Instance.GetItemOptionTypeByString(strParse);

        row.GetColumn(20, ref fValue);
        ItemInfo._ItemFixedOption[2].i32BaseOptionValue = TableItem_Option_Type.Instance.GetCalcValueByItemOptionType((eItemOption_Type)ItemInfo._ItemFixedOption[2].byOptionType, fValue);
        ItemInfo._ItemFixedOption[2].i32OptionValue = ItemInfo._ItemFixedOption[2].i32BaseOptionValue;


        row.GetColumn(21, out ItemInfo.i32QualityLevel);

        row.GetColumn(22, ref strParse);
        // Lowercased first, so the lookup receives lowercase text however the table wrote it.
        strParse = strParse.ToLower();
        ItemInfo.eItemRarity = TableManager.Instance.GetItemRarityByString(strParse);

        row.GetColumn(23, ref ItemInfo.i16EvolutionGroup);
        i16EvolutionGroup = ItemInfo.i16EvolutionGroup;

        row.GetColumn(24, out i32GetProbability);
        row.GetColumn(25, out i32SetChangeGetRate);

        row.GetColumn(26, ref ItemInfo.strHF_BundlePath);
        row.GetColumn(27, ref ItemInfo.strHM_BundlePath);

        row.GetColumn(28, ref strParse);
        ItemInfo.i64ItemAtb = AtbManger.Instance.GetItemAtbValue(strParse);

        row.GetColumn(29, ref ItemInfo.Symbol_icon);
        row.GetColumn(30, ref bySetGroup);
        ItemInfo.bySetGroup = bySetGroup;

        row.GetColumn(31, ref bySeason);
        ItemInfo.bySeason = bySeason;
    }
}

/// <summary>
/// A weighted pool of equipment records that share one evolution group; i32TotalProbability is the
/// running sum of their weights.
/// </summary>
public class Item_Equipment
{
	private int																		i32TotalProbability = 0;
	private List<NrTableItem_Equipment>												m_ListItem_Equipment	= new List<NrTableItem_Equipment>();

	public void Add(NrTableItem_Equipment _Item_Equipment)
	{
		m_ListItem_Equipment.Add(_Item_Equipment);
		i32TotalProbability += _Item_Equipment.i32GetProbability;
	}

	public NrTableItem_Equipment GetItem_Equipment()
	{
		// Returns the first record whose cumulative weight reaches the rolled value. Example:
		// weights 10 and 30 give a total of 40; a roll of 10 returns the first record, and a roll
		// of 25 returns the second (10 < 25, then 40 >= 25). Null comes back only if the roll
		// exceeds the sum.
		int _Rate = clRandom.Instance.GetRandomMin_Max(0, i32TotalProbability);
		int _CumulateRate = 0;

		int _Count = m_ListItem_Equipment.Count;
		for (int i = 0; i < _Count; ++i)
		{
			_CumulateRate += m_ListItem_Equipment[i].i32GetProbability;

			if (_CumulateRate >= _Rate)
			{
				return m_ListItem_Equipment[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first record in file order with that set group, or null.
	/// </summary>
	public NrTableItem_Equipment GetItem_EquipmentBySetGroup(byte bySetGroup)
	{
		int _Count = m_ListItem_Equipment.Count;
		for (int i = 0; i < _Count; ++i)
		{
			if (m_ListItem_Equipment[i].bySetGroup != bySetGroup)
				continue;

			return m_ListItem_Equipment[i];
		}

		return null;
	}
	
}

/// <summary>
/// A nested index for one grade that goes from item type, then set group, to a single record.
/// </summary>
public class Item_Equipment_Grade_Weapon_Group
{
	private Dictionary<short, Dictionary<byte, NrTableItem_Equipment>>			m_DicItem_Equipment_Grade_Weapon_Group = new Dictionary<short, Dictionary<byte, NrTableItem_Equipment>>();
	

	public void Add(short i16ItemType, NrTableItem_Equipment _Item_Equipment)
	{
		if (false == m_DicItem_Equipment_Grade_Weapon_Group.ContainsKey(i16ItemType))
		{
			Dictionary<byte, NrTableItem_Equipment> _New_Item_Equipment = new Dictionary<byte, NrTableItem_Equipment>();
			m_DicItem_Equipment_Grade_Weapon_Group.Add(i16ItemType, _New_Item_Equipment);
		}

		// Dictionary.Add throws when the same grade, item type and set group appear twice.
		m_DicItem_Equipment_Grade_Weapon_Group[i16ItemType].Add(_Item_Equipment.bySetGroup, _Item_Equipment);
	}

	public NrTableItem_Equipment GetItem_EquipmentByGradeItemTypeSetGroup(short i16ItemType, byte bySetGroup)
	{
		if (m_DicItem_Equipment_Grade_Weapon_Group.ContainsKey(i16ItemType))
		{
			if (m_DicItem_Equipment_Grade_Weapon_Group[i16ItemType].ContainsKey(bySetGroup))
				return m_DicItem_Equipment_Grade_Weapon_Group[i16ItemType][bySetGroup];
		}

		return null;
	}
}

public class TableItem_Equipment : NrTSingleton<TableItem_Equipment>
{
	private bool											_isLoaded = false;
	private Dictionary<short, Item_Equipment>				m_DicItem_Equipment = new Dictionary<short, Item_Equipment>();
	private Dictionary<byte, Item_Equipment_Grade_Weapon_Group>					m_DicItem_Equipment_Grade_Group = new Dictionary<byte, Item_Equipment_Grade_Weapon_Group>();

    TableItem_Equipment()
    {
    }

	public bool Initialize()
	{
		return true;
	}

	public string LoadFromResource(string filename)
	{
		string path = MelreLix.StringBuilder.StringFormat("Mobile/ndt/{0}", filename);
		
		// Resources.Load resolves the path inside a Resources folder, with no file extension.
		TextAsset textasset = Resources.Load(path) as TextAsset;
		return textasset.text;
    }

    private void CommonParse(NDataReader dr)
	{
		if (false == dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			ITEM_INFO _Item_Equipment = new ITEM_INFO();
			NrTableItem_Equipment _tableitem_Equipment = new NrTableItem_Equipment();

			_tableitem_Equipment.SetData(row,ref _Item_Equipment);
            
			ItemManager.Instance.AddItemInfo(ref _Item_Equipment);

			// Every row joins its evolution group's pool, and the pool is created on the first row
			// of that group.
			if (false == m_DicItem_Equipment.ContainsKey(_tableitem_Equipment.i16EvolutionGroup))
			{
				Item_Equipment _New_Item_Equipment = new Item_Equipment();
				m_DicItem_Equipment.Add(_tableitem_Equipment.i16EvolutionGroup, _New_Item_Equipment);
			}
			m_DicItem_Equipment[_tableitem_Equipment.i16EvolutionGroup].Add(_tableitem_Equipment);


			// GetItemRankType is called on the ITEM_INFO just filled, so only rows it ranks as
			// WEAPON enter the grade index.
			if (_Item_Equipment.GetItemRankType() == eITEM_RANK_TYPE.WEAPON)
			{
				if (false == m_DicItem_Equipment_Grade_Group.ContainsKey(_Item_Equipment.byItemGrade))
				{
                    Item_Equipment_Grade_Weapon_Group _New_Item_Equipment = new Item_Equipment_Grade_Weapon_Group();
                    m_DicItem_Equipment_Grade_Group.Add(_Item_Equipment.byItemGrade, _New_Item_Equipment);
				}

				m_DicItem_Equipment_Grade_Group[_Item_Equipment.byItemGrade].Add((short)_Item_Equipment.eItemType, _tableitem_Equipment);
			}
		}

	}

	/// <summary>
	/// Unlike LoadTXT, Load neither checks nor sets _isLoaded, so each call parses the file again
	/// and appends to the same pools.
	/// </summary>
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

		if (true == MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
		{
			CommonParse(dr);
		}

		_isLoaded = true;
	}

	/// <summary>
	/// A coroutine variant of the loaders. On error or a failed conversion it stops without parsing
	/// or unloading the bundle; otherwise it parses, unloads the bundle while keeping the objects
	/// already loaded, and yields true.
	/// </summary>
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

		www.assetBundle.Unload(false);
		yield return true;
	}

    /// <summary>
    /// Finds the item's evolution group and asks the link table for the group made from it for the
    /// given group type. It then returns the item unique of the first record in that made group
    /// with the same set group. Returns 0 when the item info or the link row is missing.
    /// </summary>
    public int GetNextItemUnique(int i32ItemUnique, TableItem_Evolution_Group_Link.eGROUP_TYPE eGroupType)
    {
        ITEM_INFO _item_Info = ItemManager.Instance.GetItemInfo(i32ItemUnique);

        if (_item_Info != null)
        {
            NrTableItem_Evolution_Group_Link _tableitem_Evolution_Group_Link = TableItem_Evolution_Group_Link.Instance.GetItem_Evolution_Group_Link(_item_Info.i16EvolutionGroup, eGroupType);
            if (_tableitem_Evolution_Group_Link != null)
            {
                short i16MaterialEvolutionGroup = _tableitem_Evolution_Group_Link.i16MakeEvolutionGroup;
                return m_DicItem_Equipment[i16MaterialEvolutionGroup].GetItem_EquipmentBySetGroup((byte)_item_Info.bySetGroup).i32ItemUnique;
            }
        }

        return 0;
    }

	/// <summary>
	/// A two-level lookup: the grade selects the weapon index, which then resolves item type and
	/// set group; a miss at any level gives null.
	/// </summary>
	public NrTableItem_Equipment GetItem_EquipmentByGradeItemTypeSetGroup(byte byItemGrade, short i16ItemType, byte bySetGroup)
	{
		if (m_DicItem_Equipment_Grade_Group.ContainsKey(byItemGrade))
		{
			return m_DicItem_Equipment_Grade_Group[byItemGrade].GetItem_EquipmentByGradeItemTypeSetGroup(i16ItemType, bySetGroup);
		}

		return null;


	}

}
