using ValtaNix;

/// <summary>Reads one row of secret_store_discount, columns in the order of the fields.</summary>
public partial class NrTableSecretStore_Discount
{
	public void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, ref iIndex);
		row.GetColumn(1, ref eCostItemType);
		row.GetColumn(2, ref i32DisRate);
		row.GetColumn(3, ref i32RegistRate);
		row.GetColumn(4, ref i32DisRank);
		row.GetColumn(5, ref strDiscountGroup);
	}
}
