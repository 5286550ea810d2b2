using ValtaNix;

/// <summary>One row of ndt/battle/pvp/pvprematchinfo: the index (column 0; no script reads its other columns).</summary>
public class NrTablePvPMatchinfo
{
	public int i32Index = 0;

	public void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, ref i32Index);
	}
}
