using ValtaNix;

/// <summary>One row of ndt/achievement_info: the achievement unique (column 0; no script reads its other columns).</summary>
public class NrTableAchievement_Info
{
	public int i32AchievementUnique = 0;

	public void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, ref i32AchievementUnique);
	}
}
