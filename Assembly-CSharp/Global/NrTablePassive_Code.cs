using ValtaNix;

/// <summary>One passive skill's code (ndt/passive/passive_code): the buff icons it shows on its own side and on the
/// other side ("none" for an empty one).</summary>
public class NrTablePassive_Code
{
	public long SkillUnique = 0;
	public string[] ally_buff_icon = new string[NrTableBattle_Skill_Code.BUFF_ICON_COUNT];
	public string[] enemy_buff_icon = new string[NrTableBattle_Skill_Code.BUFF_ICON_COUNT];

	public void SetData(NDataReader.Row row)
	{
		int i = 0;
		row.GetColumn(i++, ref SkillUnique);
		for (int k = 0; k < ally_buff_icon.Length; ++k)
		{
			ally_buff_icon[k] = "none";
			row.GetColumn(i++, ref ally_buff_icon[k]);
		}
		for (int k = 0; k < enemy_buff_icon.Length; ++k)
		{
			enemy_buff_icon[k] = "none";
			row.GetColumn(i++, ref enemy_buff_icon[k]);
		}
	}
}
