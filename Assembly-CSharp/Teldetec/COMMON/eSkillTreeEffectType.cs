namespace Teldetec.COMMON
{
    /// <summary>What a learned skill tree node does to a hero in battle (the skill tree tables name the effect by this
    /// number; SkillTreeManager keeps one apply function for each).</summary>
    public enum eSkillTreeEffectType : byte
    {
        None = 0,
        SkillTree_AttackPhy_Up,
        SkillTree_AttackSpeed_Up,
        SkillTree_PhyCriChance_Up,
        SkillTree_PhyDef_Up,
        SkillTree_SkillDef_Up,
        SkillTree_HitRate_p,
        SkillTree_EvasionRate_P,
        SkillTree_MoveSpeed_P,
        SkillTree_SkillCri_P,
        SkillTree_CoolTimeRate_Down,
        SkillTree_PhyCriDamage_Up,
        SkillTree_AddSkillCriChanceDamage,
        SkillTree_AddPhyHPDrain,
        SkillTree_AddSkillHPDrain,
        SkillTree_AddIgnorePhyDefenseDamage,
        SkillTree_AddIgnoreSkillDefenseDamage,
        SkillTree_AddReflectPhyDamage,
        SkillTree_AddReflectSkillDamage,
        SkillTree_PeduceProblem,
        SkillTree_MoreDamageToWorldBoss,
        SkillTree_MoreDamageToPlayer,
        SkillTree_MoreDamageToHiddenEnemy,
        SkillTree_AddHPRegen,
        SkillTree_AddElementalDamage,
        SkillTree_AddPhyDefPenetrate,
        SkillTree_AddSkillDefPenetrate,
        SkillTree_ReducePhyMeleeDamage,
        SkillTree_ReducePhyRangeDamage,
        SkillTree_ResistanceDebuff,
    }
}
