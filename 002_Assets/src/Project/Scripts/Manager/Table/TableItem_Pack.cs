/*
 * Reads an item pack table and registers each row with `ItemManager` as an `ITEM_INFO`; no pack
 * data is kept in these classes. `NrTableItem_Pack.SetData` fills a caller's `ITEM_INFO` passed by
 * ref. It maps the category, tag and pack-get type and resolves the localized name and description
 * through `TableManager`, `AtbManger` and `TableText`. `CommonParse` then hands each filled record
 * to `ItemManager.AddItemInfo`, and `LoadTXT` runs the parse only once per instance.
 */
using foundation;
using Teldetec.COMMON;
using ValtaNix;
using UnityEngine;

public partial class NrTableItem_Pack
{
    public NrTableItem_Pack()
    {
    }

    /// <summary>
    /// Writes straight into the ref argument, so the fields set here are what the caller passes on.
    /// </summary>
    public void SetData(NDataReader.Row row, ref ITEM_INFO ItemInfo)
    {
        string strTemp = string.Empty;
        string strTemp1 = string.Empty;

        row.GetColumn((int)NrTableItem_Pack.eCOLUMN.eId, out ItemInfo.i32ItemUnique);
        row.GetColumn((int)NrTableItem_Pack.eCOLUMN.eITEM_CATEGORY, ref strTemp);
        ItemInfo.eItemType = NrTSingleton<TableManager>.Instance.GetItemTypeByString(strTemp);
        // `strTemp` and `strTemp1` are reused as the text type and text key pair, first for the
        // name and then for the description.
        row.GetColumn((int)NrTableItem_Pack.eCOLUMN.eName_Text, ref strTemp);
        row.GetColumn((int)NrTableItem_Pack.eCOLUMN.eName, ref strTemp1);
        ItemInfo.strName = NrTSingleton<TableText>.Instance.GetText(strTemp, strTemp1);
        row.GetColumn((int)NrTableItem_Pack.eCOLUMN.eTagItem, ref strTemp);
        ItemInfo.i64ItemAtb = NrTSingleton<AtbManger>.Instance.GetItemAtbValue(strTemp);
        row.GetColumn((int)NrTableItem_Pack.eCOLUMN.eDescript_Text, ref strTemp);
        row.GetColumn((int)NrTableItem_Pack.eCOLUMN.eDescript, ref strTemp1);
        ItemInfo.strExplain = NrTSingleton<TableText>.Instance.GetText(strTemp, strTemp1);
        row.GetColumn((int)NrTableItem_Pack.eCOLUMN.eFile, ref ItemInfo.strIconFile);
        // The second icon field gets the same file name as the main icon.
        ItemInfo.strIconFile_F = ItemInfo.strIconFile;
        row.GetColumn((int)NrTableItem_Pack.eCOLUMN.eCategory, ref strTemp);
        // Lowercased before the lookup, so the table's casing of this column doesn't affect the
        // mapping.
        strTemp = strTemp.ToLower();
        ItemInfo.eItemPack_GetType = NrTSingleton<TableManager>.Instance.GetItemPackGetTypeByString(strTemp);
        row.GetColumn((int)NrTableItem_Pack.eCOLUMN.eGroupCode, ref ItemInfo.strPackGroupCode);
    }
}

public class TableItem_Pack : NrTSingleton<TableItem_Pack>
{
    private bool _isLoaded = false;

    private TableItem_Pack()
    {
    }

    /// <summary>
    /// 초기화.
    /// </summary>
    public bool Initialize()
    {
        return true;
    }

    /// <summary>
    /// 공통 파싱.
    /// </summary>
    private void CommonParse(NDataReader dr)
    {
        if (!dr.BeginSection("[Table]"))
        {
            return;
        }

        foreach (NDataReader.Row row in dr)
        {
            // A new record for each row, so no field from an earlier row can carry over into the
            // next registration.
            ITEM_INFO ItemInfo = new ITEM_INFO();
            NrTableItem_Pack data = new NrTableItem_Pack();
            data.SetData(row, ref ItemInfo);

            NrTSingleton<ItemManager>.Instance.AddItemInfo(ref ItemInfo);
        }
    }

    /// <summary>
    /// TXT 로드.
    /// </summary>
    public void LoadTXT(string strRootPath, string filepath)
    {
        // Later calls return without parsing, so rows are registered with `ItemManager` at most
        // once through this loader.
        if (_isLoaded)
        {
            return;
        }

        NDataReader dr = new NDataReader();
        if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
        {
            CommonParse(dr);
        }
        _isLoaded = true;
    }
}
