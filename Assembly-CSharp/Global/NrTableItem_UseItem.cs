using ValtaNix;

/// <summary>One row of ndt/item/item_use: the item unique (column 0; no script reads its other columns).</summary>
public class NrTableItem_UseItem
{
	public int i32ItemUnique = 0;

	public void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, ref i32ItemUnique);
	}
}
