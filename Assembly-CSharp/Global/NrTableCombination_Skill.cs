using Teldetec.COMMON;
using ValtaNix;

/// <summary>A row of combination_skill: the skill that two weapon types make together (key main and sub weapon).</summary>
public class NrTableCombination_Skill
{
	public enum eCOLUMN
	{
		eMainType,
		eSubType,
		eSkillUnique,
	}

	public eWEAPON_TYPE eMainType;
	public eWEAPON_TYPE eSubType;
	public long i64SkillUnique;

	public void SetData(NDataReader.Row row)
	{
		row.GetColumn((int)eCOLUMN.eMainType, ref eMainType);
		row.GetColumn((int)eCOLUMN.eSubType, ref eSubType);
		row.GetColumn((int)eCOLUMN.eSkillUnique, ref i64SkillUnique);
	}
}
