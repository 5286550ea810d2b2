using ValtaNix;

/// <summary>A row of material_composition: what a stone becomes when composed up or dismantled down, and the gold each costs.</summary>
public class NrTableMaterial_Composition
{
	public int i32ItemUnique;
	public int i32ComposeResultItemUnique;
	public long i64ComposeNeedGold;
	public int i32DecomposeResultItemUnique;
	public long i64DecomposeNeedGold;

	public void SetData(NDataReader.Row row)
	{
		int i = 0;
		row.GetColumn(i++, ref i32ItemUnique);
		row.GetColumn(i++, ref i32ComposeResultItemUnique);
		row.GetColumn(i++, ref i64ComposeNeedGold);
		row.GetColumn(i++, ref i32DecomposeResultItemUnique);
		row.GetColumn(i++, ref i64DecomposeNeedGold);
	}
}
