using ValtaNix;

/// <summary>A row of weapon_change: how many hearts changing the kind of a weapon of one grade needs.</summary>
public class NrTableWeaponChange
{
	public byte byItemGrade;
	public long i64ItemNum_Need;

	public void SetData(NDataReader.Row row)
	{
		int i = 0;
		row.GetColumn(i++, ref byItemGrade);
		row.GetColumn(i++, ref i64ItemNum_Need);
	}
}
