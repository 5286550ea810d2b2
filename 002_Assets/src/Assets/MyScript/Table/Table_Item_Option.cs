/*
 * Defines the row type of the item option table, which reads a quality level, an item type
 * resolved from text, and an option group unique.
 */
using UnityEngine;
using foundation;

public class NrTableItem_Option {
	public   int Qualitylevel ;
	public Teldetec.COMMON.eItem_Type eItemType ;
	public   long OptionGroupUnique        ;

	public NrTableItem_Option()
    {
	}

	public void SetData( ValtaNix.NDataReader.Row row )
	{
		string strtemp = string.Empty;
		row.GetColumn( 0, out Qualitylevel );

		row.GetColumn(1, ref strtemp);
		eItemType = NrTSingleton<TableManager>.Instance.GetItemTypeByString(strtemp);

		row.GetColumn( 3, ref OptionGroupUnique );
	}
}
