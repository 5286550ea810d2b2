using ValtaNix;

/// <summary>One hero grade's level limit (ndt/char/hero_level_limit).</summary>
public class NrTableHero_Level_Limit
{
	public byte byGrade = 0;
	public short i16LevelLimit = 0;

	public void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, ref byGrade);
		row.GetColumn(1, ref i16LevelLimit);
	}
}
