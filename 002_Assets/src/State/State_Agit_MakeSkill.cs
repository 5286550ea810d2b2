/// <summary>
/// Trigger condition checking that the Agit make skill of MakeSkillType has reached Level. Verify
/// gives false when no skill data exists or its stored type differs. A level at or above Level
/// passes directly, and a lower level can still pass through the pending upgrade work.
/// </summary>
public class State_Agit_MakeSkill : EventTriggerSystem.State
{
    public Teldetec.COMMON.eMAKE_SKILL_TYPE MakeSkillType;
    public int Level = 0;

    public State_Agit_MakeSkill() : base() { }

    public override void OnActive() {}
    public override bool Verify()
    {
        Agit_Make_Skill makeSkillData = User.Instance.GetAgitMakeSkill((byte)MakeSkillType);
        if (makeSkillData == null)
            return false;

        if(makeSkillData.byMakeSkillType != (byte)MakeSkillType)
            return false;

        // Below the target, the skill still counts if its work has passed its completion time and
        // one more level reaches Level: level 2 with Level 3 and finished work gives true, but
        // Level 4 gives false.
        if(makeSkillData.byMakeSkillLevel < Level)
        {
            Agit_Work_Data workData = User.Instance.GetAgitWorkDataByMakeSkill((byte)MakeSkillType);
            if(workData != null)
            {
                long checkSec = workData.i64CompleteTime - Teldetec.COMMON.COMMON_Type.GetCorrectTimeSec();
                if (checkSec < 0)
                {
                    if (makeSkillData.byMakeSkillLevel + 1 >= Level)
                        return true;
                }
            }

            return false;
        }

        return true;
    }

    public override string GetComment() { return MelreLix.StringBuilder.StringFormat(@"Agit 제조 스킬 [{0}] Lv {1} 습득여부 확인", MakeSkillType.ToString(), Level); }
}
