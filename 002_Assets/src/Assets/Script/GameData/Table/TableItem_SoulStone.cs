/*
 * Builds item records for soul stones from table rows, registers each with ItemManager, and keeps
 * a wrapper per row for listing. SetData fills a caller-owned ITEM_INFO, resolving the kind
 * string, display texts and attribute string through other singletons while parsing, then passes
 * the record to SetItemInfo on the wrapper's own ITEM_INFO. CommonParse gives each row a fresh
 * ITEM_INFO, so rows never share one record.
 */
using System;
using System.Collections.Generic;

using foundation;
using Teldetec.Memory;
using ValtaNix;

public class NrTableItem_SoulStone
{
    Teldetec.COMMON.ITEM_INFO _clItemInfo = new Teldetec.COMMON.ITEM_INFO();

    public NrTableItem_SoulStone()
    {  
    }

    public Teldetec.COMMON.ITEM_INFO GetItemInfo()
    {
        return _clItemInfo;
    }
	
    public void SetData(NDataReader.Row row, ref Teldetec.COMMON.ITEM_INFO ItemInfo)
    {
        string strTemp = string.Empty;
        string strIndex = string.Empty;

        // Columns are read by fixed position, and columns 4 and 12 are not read.
        row.GetColumn(0, out ItemInfo.i32ItemUnique);//Unique index
        
        row.GetColumn(1, ref strTemp);//item_kind
        ItemInfo.eItemType = NrTSingleton<TableManager>.Instance.GetItemTypeByString(strTemp);

        row.GetColumn(2, ref strTemp);//textType
        row.GetColumn(3, ref strIndex);//textKey

        // Text lookups run during parsing, so names and descriptions reflect TableText as it
        // stands at load time.
        ItemInfo.strName = NrTSingleton<TableText>.Instance.GetText(strTemp, strIndex);
        
        row.GetColumn(5, ref strTemp);//atb
        ItemInfo.i64ItemAtb = NrTSingleton<AtbManger>.Instance.GetItemAtbValue(strTemp);

        row.GetColumn(6, ref strTemp);//textType
        row.GetColumn(7, ref strIndex);//textKey
        ItemInfo.strExplain = NrTSingleton<TableText>.Instance.GetText(strTemp, strIndex);
        
        // The same icon file fills both icon fields.
        row.GetColumn(8, ref ItemInfo.strIconFile);//iconFile
        ItemInfo.strIconFile_F = ItemInfo.strIconFile;
        
        //MaterialItem0 - 제조에 필요한 재료
        row.GetColumn(9, out ItemInfo.i32Param[0]);
        row.GetColumn(10, out ItemInfo.i32Param[1]);
        row.GetColumn(11, out ItemInfo.i32Param[2]);

        // strTemp keeps this column-13 text type after the place lookup, and the compose text
        // below reuses it with the key from column 16. Each of these texts is looked up only when
        // the type is non-empty and its key is not "0".
        row.GetColumn(13, ref strTemp);//TextType
        row.GetColumn(14, ref strIndex);
        if (strTemp != string.Empty && strIndex != "0")
        {
            ItemInfo.strPlace = NrTSingleton<TableText>.Instance.GetText(strTemp, strIndex);//제작처
        }
        row.GetColumn(15, ref ItemInfo.byItemGrade);//item의 Grade
        row.GetColumn(16, ref strIndex);

        if (strTemp != string.Empty && strIndex != "0")
        {
            ItemInfo.strTextKeyCompose = NrTSingleton<TableText>.Instance.GetText(strTemp, strIndex);
        }
        
        _clItemInfo.SetItemInfo(ref ItemInfo);
    }
}

public class TableItem_SoulStone : NrTSingleton<TableItem_SoulStone>
{
    bool _isLoaded = false;

    List<NrTableItem_SoulStone> _listItem_SoulStone = new List<NrTableItem_SoulStone>();

    private TableItem_SoulStone()
    {
    }

    public bool Initialize()
    {
        return true;
    }

    void CommonParse(NDataReader dr)
    {
        if (!dr.BeginSection("[Table]"))
        {
            return;
        }

        foreach (var row in dr)
        {
            Teldetec.COMMON.ITEM_INFO ItemInfo = new Teldetec.COMMON.ITEM_INFO();

            NrTableItem_SoulStone SoulStone = new NrTableItem_SoulStone();
            SoulStone.SetData(row, ref ItemInfo);
            
            // Registration happens row by row during parsing, so ItemManager holds soul stones
            // only after LoadTXT.
            NrTSingleton<ItemManager>.Instance.AddItemInfo(ref ItemInfo);

            if (!_listItem_SoulStone.Contains(SoulStone))
            {
                _listItem_SoulStone.Add(SoulStone);
            }
        }
    }

    public void LoadTXT(string strRootPath, string filepath)
    {
        if (_isLoaded)
        {
            return;
        }

        NDataReader txt = new NDataReader();
        if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref txt))
        {
            CommonParse(txt);
        }
        _isLoaded = true;
    }

    /// <summary>
    /// Returns the table's own list in file order.
    /// </summary>
    public List<NrTableItem_SoulStone> GetAllSoulStone()
    {
        return _listItem_SoulStone;
    }
}
