using Teldetec.COMMON;

// The part of the player that keeps the leaders' awakened skills and constellations, one slot a leader
// skill index, as the server's leader skill and constellation packets send them.
public partial class User
{
    private long[] m_i64LeaderSkill = new long[(int)eLEADER_SKILL_INDEX.MAX];
    private clHeroConstellation[] m_clLeaderConstellation = NewLeaderConstellation();

    private static clHeroConstellation[] NewLeaderConstellation()
    {
        clHeroConstellation[] leaders = new clHeroConstellation[(int)eLEADER_SKILL_INDEX.MAX];
        for (int i = 0; i < leaders.Length; ++i)
            leaders[i] = new clHeroConstellation();
        return leaders;
    }
}
