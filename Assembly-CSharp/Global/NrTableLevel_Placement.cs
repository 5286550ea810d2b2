using ValtaNix;

/// <summary>One row of ndt/levelup_placement: the level (column 0; no script reads its other columns).</summary>
public class NrTableLevel_Placement
{
	public int i32Level = 0;

	public void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, ref i32Level);
	}
}
