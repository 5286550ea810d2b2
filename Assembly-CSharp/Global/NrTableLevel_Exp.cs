using ValtaNix;

/// <summary>One hero level (ndt/level_exp): the total exp at which a hero reaches it.</summary>
public class NrTableLevel_Exp
{
	public short Level = 0;
	public long EXP = 0;

	public void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, ref Level);
		row.GetColumn(1, ref EXP);
	}
}
