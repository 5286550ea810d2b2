/*
 * Reads the goods item table and registers one `ITEM_INFO` per row with `ItemManager`. Display
 * text is resolved through `TableText` while parsing; no table of its own is kept.
 */
using UnityEngine;
using foundation;

public class NrTableItem_Good
{
	public NrTableItem_Good()
	{
	}
	/// <summary>
	/// Fills the caller's `ItemInfo` from fixed columns. `strTypeName` and `strKeyName` are reused
	/// buffers overwritten column by column, so each text lookup uses the pair read just before it.
	/// </summary>
	public void SetData( ValtaNix.NDataReader.Row row, ref Teldetec.COMMON.ITEM_INFO ItemInfo)
    {
		string		strTypeName = string.Empty;
		string		strKeyName = string.Empty;

		row.GetColumn( 0, out ItemInfo.i32ItemUnique );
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

        row.GetColumn(9, out ItemInfo.i32Param[0]);
		row.GetColumn( 10, out ItemInfo.i32Param[1] );
		row.GetColumn( 11, out ItemInfo.i32Param[2] );

		row.GetColumn(12, ref strTypeName);
		row.GetColumn(13, ref strKeyName);

		// The place text is set only when the type is non-empty and the key is not "0"; otherwise
		// `strPlace` keeps whatever `ItemInfo` already held.
		if (strTypeName != string.Empty && strKeyName != "0")
		{ 
			ItemInfo.strPlace = NrTSingleton<TableText>.Instance.GetText(strTypeName, strKeyName);
		}
	}
}

public class TableItem_Good :  NrTSingleton<TableItem_Good>
{
	private TableItem_Good()
	{
	}

	public bool Initialize()
	{
		return true;
	}
	
	bool _isLoaded = false;
	private void CommonParse(ValtaNix.NDataReader dr)
	{
		if( dr.BeginSection( "[Table]" ) == false )
			return;

		foreach (ValtaNix.NDataReader.Row row in dr)
		{
			Teldetec.COMMON.ITEM_INFO ItemInfo = new Teldetec.COMMON.ITEM_INFO();
			NrTableItem_Good NrTable = new NrTableItem_Good();

			NrTable.SetData(row, ref ItemInfo);
			// A fresh `ITEM_INFO` per row, so each registered entry comes from exactly one row.
			NrTSingleton<ItemManager>.Instance.AddItemInfo(ref ItemInfo);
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
}
