/// <summary>The skill slots of an actor (SkillManager holds twenty, read by index).</summary>
public enum eSkill
{
    COUNT = 20,
}
