using ValtaNix;

/// <summary>For one character kind (ndt/battle_skill_unlock): the grade a hero needs to use each of its skills.</summary>
public class NrTableBattle_Skill_Unlock
{
	public const int MAX_SKILL_INDEX = 8;

	public int i32CharKind = 0;
	public sbyte[] sbNeedGrade = new sbyte[MAX_SKILL_INDEX];

	public void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, ref i32CharKind);
		for (int i = 0; i < MAX_SKILL_INDEX; ++i)
			row.GetColumn(i + 1, ref sbNeedGrade[i]);
	}

	public sbyte GetNeedGradeBySkillIndex(sbyte sbSkillIndex)
	{
		if (sbSkillIndex < 0 || sbSkillIndex >= MAX_SKILL_INDEX)
			return 0;
		return sbNeedGrade[sbSkillIndex];
	}

	/// <summary>Whether a hero of this grade may use the skill.</summary>
	public bool IsUseSkillIndexByGrade(sbyte sbGrade, sbyte sbSkillIndex)
	{
		if (sbSkillIndex < 0 || sbSkillIndex >= MAX_SKILL_INDEX)
			return false;
		return sbGrade >= sbNeedGrade[sbSkillIndex];
	}
}
