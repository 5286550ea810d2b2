namespace Teldetec.COMMON
{
    /// <summary>Problem states that a skill erases from its target (NrTableBattle_Skill_Info.IsEraseAtb).</summary>
    public enum SKILL_PROBLEM_ATB : long
    {
        NONE = 0,
        MENT = 1L << 0,
        MENT2 = 1L << 1,
        PROVOKE = 1L << 2,
        HOLD = 1L << 3,
        STUN = 1L << 4,
        SLEEP = 1L << 5,
        CONFUSION = 1L << 6,
        ICE = 1L << 7,
        MENT_SHOCK = 1L << 8,
        BIND = 1L << 9,
        SILENCE = 1L << 10,
        SUBSPEED = 1L << 11,
    }
}
