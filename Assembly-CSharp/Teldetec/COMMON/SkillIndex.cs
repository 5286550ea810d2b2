namespace Teldetec.COMMON
{
    /// <summary>The skill slots of a character (NrTableCharInfo.i16SkillUnique): five skills, then the two combination
    /// skill slots that a character does not fill from its own table.</summary>
    public enum SkillIndex
    {
        SKILL1 = 0,
        SKILL2,
        SKILL3,
        SKILL4,
        SKILL5,
        COMBO,
        COMBO2,
        MAX,
    }
}
