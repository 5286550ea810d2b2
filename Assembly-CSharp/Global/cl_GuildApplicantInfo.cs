/*
 * Holds one guild applicant's record and is reused through the pool. OnAcquire zeroes every field,
 * clearing the name in place so its 21-char buffer keeps its length. AddInfo copies every field
 * from another instance, passing the name through TKMarshal.CharChar.
 */
using Core.Memory;

// A user asking to join the guild, as the game server reports it.
public class cl_GuildApplicantInfo : IPoolable
{
    public long i64UserID;
    public char[] strName = new char[21];
    public short i16Level;
    public int i32CharKind;
    public byte byLeaderGrade;
    public byte byLeaderRarity;
    public int i32FightPower;
    public long i64ApplyDate;

    public cl_GuildApplicantInfo()
    {
    }

    public void OnAcquire()
    {
        i64UserID = 0;
        System.Array.Clear(strName, 0, strName.Length);
        i16Level = 0;
        i32CharKind = 0;
        byLeaderGrade = 0;
        byLeaderRarity = 0;
        i32FightPower = 0;
        i64ApplyDate = 0;
    }

    /// <summary>
    /// Nothing is reset on release. A pooled instance keeps its last values until OnAcquire runs
    /// again.
    /// </summary>
    public void OnRelease()
    {
    }

    public void AddInfo(cl_GuildApplicantInfo _GuildApplicantInfo)
    {
        i64UserID = _GuildApplicantInfo.i64UserID;
        // strName goes by ref, so the call may put a different array in this field.
        TKMarshal.CharChar(_GuildApplicantInfo.strName, ref strName);
        i16Level = _GuildApplicantInfo.i16Level;
        i32CharKind = _GuildApplicantInfo.i32CharKind;
        byLeaderGrade = _GuildApplicantInfo.byLeaderGrade;
        byLeaderRarity = _GuildApplicantInfo.byLeaderRarity;
        i32FightPower = _GuildApplicantInfo.i32FightPower;
        i64ApplyDate = _GuildApplicantInfo.i64ApplyDate;
    }
}
