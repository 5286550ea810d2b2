namespace Game.Ability.Passive
{
    // Slot of a hero's ability: three active skills, then two passives (index into the hero's skill level union).
    public enum Index : byte
    {
        eSkillIndex1 = 0,
        eSkillIndex2,
        eSkillIndex3,
        ePassiveIndex1,
        ePassiveIndex2,
    }
}
