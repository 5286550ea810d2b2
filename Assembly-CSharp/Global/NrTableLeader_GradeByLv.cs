using ValtaNix;

/// <summary>A row of LeaderHeroGrade: what the leader hero needs to rise to a grade (an item and its count).</summary>
public class NrTableLeader_GradeByLv
{
	public enum eCOLUMN
	{
		eGrade,
		eItemUnique,
		eItemNum,
	}

	public byte byGrade;
	public int i32ItemUnique;
	public long i64ItemNum;

	public void SetData(NDataReader.Row row)
	{
		row.GetColumn((int)eCOLUMN.eGrade, ref byGrade);
		row.GetColumn((int)eCOLUMN.eItemUnique, ref i32ItemUnique);
		row.GetColumn((int)eCOLUMN.eItemNum, ref i64ItemNum);
	}
}
