using ValtaNix;

/// <summary>How the battle camera moves when a hero uses a skill (ndt/battle_skillcamera_info): for the hero and skill,
/// per step (up, full down, restore) the camera distance to reach, the speed to reach it and how long the step lasts.</summary>
public class NrTableBattle_SkillCamera_Info : SkillCameraActionInfo
{
	public int i32CharUnique = 0;
	public short i16SkillIndex = 0;

	public void SetData(NDataReader.Row row)
	{
		int col = 0;
		row.GetColumn(col++, ref i32CharUnique);
		row.GetColumn(col++, ref i16SkillIndex);
		for (int i = 0; i < 3; ++i)
		{
			row.GetColumn(col++, ref MoveDistance[i]);
			row.GetColumn(col++, ref MoveSpeed[i]);
			row.GetColumn(col++, ref MoveTime[i]);
		}
	}
}
