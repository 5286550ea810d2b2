using System.Collections.Generic;
using Teldetec.COMMON;
using ValtaNix;

/// <summary>One level of an agit making skill (ndt/agit/agit_makingskill_info): the skill, its level, how long the
/// upgrade to it takes and the item make groups (';'-separated) that this level lets the forge make.</summary>
public class NrTableAgit_MakingSkill_Info
{
	public eMAKE_SKILL_TYPE eAgitMakeSkillType = eMAKE_SKILL_TYPE.NONE;
	public byte byLevel = 0;
	public long i64Upgrade_Time_Second = 0;
	public List<short> listMakeGroup = new List<short>();

	public void SetData(NDataReader.Row row)
	{
		int i = 0;
		int iSkillType = 0;
		string strMakeGroup = string.Empty;
		row.GetColumn(i++, ref iSkillType);
		row.GetColumn(i++, ref byLevel);
		row.GetColumn(i++, ref i64Upgrade_Time_Second);
		row.GetColumn(i++, ref strMakeGroup);
		eAgitMakeSkillType = (eMAKE_SKILL_TYPE)iSkillType;

		foreach (string part in strMakeGroup.Split(';'))
		{
			short i16MakeGroup;
			if (short.TryParse(part.Trim(), out i16MakeGroup) && i16MakeGroup > 0)
				listMakeGroup.Add(i16MakeGroup);
		}
	}
}
