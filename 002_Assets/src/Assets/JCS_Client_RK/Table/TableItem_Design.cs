/*
 * Parses craftable design items. Each row fills both a NrTableItem_Design (make group, rank,
 * workload and up to four materials) and a fresh ITEM_INFO, which is then registered with
 * ItemManager. Names, explanations and place text come from TableText through key pairs read from
 * the row, while the type, rank type and attribute mask are converted through TableManager and
 * AtbManger. The designs are then kept by item unique for GetItem_Design.
 */
using UnityEngine;
using System.Collections.Generic;
using ValtaNix;
using System;
using foundation;
using Teldetec.COMMON;

public class NrTableItem_Design
{
	public int			i32ItemUnique;
	public short		i16MakeGroup;
	public int			i32RankUnique;
	public long			i64WorkLoad;

	/// <summary>
	/// There are always four slots, created in the constructor; any slot the material column does
	/// not fill keeps its constructor values.
	/// </summary>
	public MaterialItem[]	_MaterialItem = new MaterialItem[4];
    public eITEM_RANK_TYPE eItemRankType = eITEM_RANK_TYPE.MAX;

    public NrTableItem_Design()
    {
        for (int i = 0; i < 4; ++i)
        {
            _MaterialItem[i] = new MaterialItem();
        }
    }

	/// <summary>
	/// Column 1 is not read.
	/// </summary>
	public void SetData(NDataReader.Row row,ref ITEM_INFO ItemInfo )
    {
        string strParse = string.Empty;
        string strValue = string.Empty;

        row.GetColumn(0, out i32ItemUnique);
        ItemInfo.i32ItemUnique = i32ItemUnique;
        row.GetColumn(2, ref strParse);
        ItemInfo.eItemType = TableManager.Instance.GetItemTypeByString(strParse);
        row.GetColumn(3, ref i16MakeGroup);
        row.GetColumn(4, out i32RankUnique);
        row.GetColumn(5, ref ItemInfo.strIconFile);
        ItemInfo.strIconFile_F = ItemInfo.strIconFile;

        row.GetColumn(6, ref strParse);
        row.GetColumn(7, ref strValue);
        ItemInfo.strName = TableText.Instance.GetText(strParse, strValue);

        // Column 8 lists materials as unique(count) pairs joined by '_'. Example:
        // "1001(3)_1002(5)" first splits into "1001(3)", which then splits on the brackets into
        // "1001", "3" and an empty string, so slot 0 gets unique 1001 and count 3. int.Parse and
        // long.Parse throw on non-numeric text.
        row.GetColumn(8, ref strParse);
        string[] split = strParse.Split('_');
        int loopcount = 0;
        for ( int i = 0; i < split.Length; ++i )
        {
            if ( loopcount >= 4 )
                break;

            string[] content = split[i].Split(new char[2] { '(', ')' });
            if ( content.Length < 2 )
                continue;

            _MaterialItem[loopcount].i32ItemUnique = int.Parse(content[0]);
            _MaterialItem[loopcount].i64ItemNum = long.Parse(content[1]);

            // A pair with a non-positive unique or count does not advance loopcount, so the next
            // pair writes over the same slot.
            if (_MaterialItem[loopcount].i32ItemUnique <= 0 || _MaterialItem[loopcount].i64ItemNum <= 0)
                continue;

            for (int j = 0; j < loopcount; ++j)
            {
                if (_MaterialItem[j].i32ItemUnique <= 0)
                    continue;

                if (_MaterialItem[j].i32ItemUnique == _MaterialItem[loopcount].i32ItemUnique)
                    continue;
            }

            ++loopcount;

        }

        row.GetColumn(9, ref i64WorkLoad);

        row.GetColumn(10, ref strParse);  
        row.GetColumn(11, ref strValue);
		ItemInfo.strExplain = TableText.Instance.GetText(strParse,strValue);

        row.GetColumn(12, ref strParse);
        ItemInfo.i64ItemAtb = AtbManger.Instance.GetItemAtbValue(strParse);

        row.GetColumn(13, ref strParse);
        eItemRankType = TableManager.Instance.GetItemRankTypeByString(strParse);
        
		row.GetColumn(14, ref strParse);
		row.GetColumn(15, ref strValue);
		// The place text is set only when a key is given and the value column is not "0";
		// otherwise strPlace keeps its ITEM_INFO default.
		if(strParse != string.Empty && strValue != "0")
		{
			ItemInfo.strPlace = TableText.Instance.GetText(strParse, strValue);
		}
    }
}

public class TableItem_Design : NrTSingleton<TableItem_Design>
{
	private bool _isLoaded = false;
	private Dictionary<int, NrTableItem_Design> m_DicItem_Design = new Dictionary<int, NrTableItem_Design>();

    TableItem_Design()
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

		foreach (NDataReader.Row row in dr)
		{
            ITEM_INFO _Item_Design = new ITEM_INFO();
            NrTableItem_Design _tableitem_Design = new NrTableItem_Design();
            _tableitem_Design.SetData(row,ref _Item_Design);
            ItemManager.Instance.AddItemInfo(ref _Item_Design);
            // Dictionary.Add throws on a repeated item unique, and by then that row's ITEM_INFO
            // has already been added to ItemManager.
            m_DicItem_Design.Add(_tableitem_Design.i32ItemUnique, _tableitem_Design);
		}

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

	public NrTableItem_Design GetItem_Design(int i32ItemUnique)
	{
		if (false == m_DicItem_Design.ContainsKey(i32ItemUnique))
			return null;

		return m_DicItem_Design[i32ItemUnique];
	}


}
