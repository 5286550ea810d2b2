/// <summary>The buff icons a skill shows on its targets: as many as the skill code table has icon columns for each
/// side (NrTableBattle_Skill_Code.ally_buff_icon / enemy_buff_icon).</summary>
public class BnS_Buff_Icon_Define
{
    public enum eBnS_Buff_Icon
    {
        COUNT = NrTableBattle_Skill_Code.BUFF_ICON_COUNT,
    }
}
