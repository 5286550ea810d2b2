using ValtaNix;

/// <summary>One thing a pack gives (ndt/item/packiteminfo): its compose group, the item and how many, and the term
/// at which it is given (the level for a growth pack, the day for a monthly one).</summary>
public class NrTablePackItemInfo
{
	public string strCompose_Group_Code = string.Empty;
	public int i32ItemUnique = 0;
	public int i32ItemNum_Max = 0;
	public int i32GetTerms = 0;

	public void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, ref strCompose_Group_Code);
		row.GetColumn(1, ref i32ItemUnique);
		row.GetColumn(2, ref i32ItemNum_Max);
		row.GetColumn(3, ref i32GetTerms);
	}
}
