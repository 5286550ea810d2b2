/*
 * Holds one guild member's record as a pooled object. OnAcquire zeroes every field, name buffer
 * included, so a reused instance keeps nothing from its last use. AddInfo then copies each field
 * from another record, with the name going through TKMarshal.CharChar. IsLogin reads only CHID,
 * and GetName turns the char buffer into a string.
 */
using Core.Memory;

// A guild member as the game server reports it: the user, the leader hero shown, grade and contribution.
public class cl_GuildMemberInfo : IPoolable
{
    public long i64UserID;
    public char[] strName = new char[21];
    public int WID;
    public int CHID;
    public byte byGrade;
    public byte byClass;
    public short i16Level;
    public int i32CharKind;
    public byte byLeaderGrade;
    public byte byLeaderRarity;
    public long i64Contribute;
    public long i64TotalContribute;
    public long i64LastWeekContribute;
    public long i64JoinDate;
    public long i64LoginDate;

    public cl_GuildMemberInfo()
    {
    }

    public void OnAcquire()
    {
        i64UserID = 0;
        // Clears the characters in place rather than allocating, so the buffer keeps its length of
        // 21.
        System.Array.Clear(strName, 0, strName.Length);
        WID = 0;
        CHID = 0;
        byGrade = 0;
        byClass = 0;
        i16Level = 0;
        i32CharKind = 0;
        byLeaderGrade = 0;
        byLeaderRarity = 0;
        i64Contribute = 0;
        i64TotalContribute = 0;
        i64LastWeekContribute = 0;
        i64JoinDate = 0;
        i64LoginDate = 0;
    }

    /// <summary>
    /// Nothing to release, because all clearing happens in OnAcquire.
    /// </summary>
    public void OnRelease()
    {
    }

    public void AddInfo(cl_GuildMemberInfo _GuildMemberInfo)
    {
        i64UserID = _GuildMemberInfo.i64UserID;
        TKMarshal.CharChar(_GuildMemberInfo.strName, ref strName);
        WID = _GuildMemberInfo.WID;
        CHID = _GuildMemberInfo.CHID;
        byGrade = _GuildMemberInfo.byGrade;
        byClass = _GuildMemberInfo.byClass;
        i16Level = _GuildMemberInfo.i16Level;
        i32CharKind = _GuildMemberInfo.i32CharKind;
        byLeaderGrade = _GuildMemberInfo.byLeaderGrade;
        byLeaderRarity = _GuildMemberInfo.byLeaderRarity;
        i64Contribute = _GuildMemberInfo.i64Contribute;
        i64TotalContribute = _GuildMemberInfo.i64TotalContribute;
        i64LastWeekContribute = _GuildMemberInfo.i64LastWeekContribute;
        i64JoinDate = _GuildMemberInfo.i64JoinDate;
        i64LoginDate = _GuildMemberInfo.i64LoginDate;
    }

    // On line: the server names the channel the member is on (0 while logged out).
    public bool IsLogin()
    {
        // A negative CHID also counts as logged out, not just 0.
        return CHID > 0;
    }

    public string GetName()
    {
        return TKMarshal.NEWString(strName);
    }
}
