/*
 * Fills one secret store entry from a table row, taking columns 0 to 14 in a fixed order.
 */
using ValtaNix;

/// <summary>Reads one row of item/item_secret_store, columns in the order of the fields.</summary>
public partial class NrTableItem_SecretStore
{
	/// <summary>
	/// Each column number is written out, so adding a column in the middle means renumbering every
	/// read after it.
	/// </summary>
	public void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, ref i32Index);
		row.GetColumn(1, ref byOpen);
		row.GetColumn(2, ref i32ItemUnique);
		row.GetColumn(3, ref i64ItemNum);
		row.GetColumn(4, ref GoldCost);
		row.GetColumn(5, ref HeartCost);
		row.GetColumn(6, ref strdicount_group);
		row.GetColumn(7, ref byDiscountRank);
		row.GetColumn(8, ref i64RegistRate);
		row.GetColumn(9, ref byIsBest);
		row.GetColumn(10, ref i32TextKeyName);
		row.GetColumn(11, ref strTextTypeName);
		row.GetColumn(12, ref i32TextKeyInfo);
		row.GetColumn(13, ref strTextTypeInfo);
		row.GetColumn(14, ref eSaleKind);
	}
}
