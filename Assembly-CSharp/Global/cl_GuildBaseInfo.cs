/*
 * Holds a guild's record and is reused through the pool. OnAcquire zeroes every field. OnRelease
 * leaves the values in place, so the reset happens when the instance is acquired again. AddInfo
 * copies each field from another instance. Its three text fields go through TKMarshal.CharChar and
 * the rest are plain assignments, so afterwards both objects hold the same values.
 */
using Core.Memory;

// A guild as the game server reports it: name, mark, level, ranking, war and join settings.
public class cl_GuildBaseInfo : IPoolable
{
    public long i64GuildID;
    /// <summary>
    /// The three text buffers are fixed at 20, 200 and 100 chars. OnAcquire keeps these lengths
    /// because it clears the arrays rather than replacing them.
    /// </summary>
    public char[] strGuildName = new char[20];
    public char[] strGuildNotice = new char[200];
    public char[] strIntroduce = new char[100];
    public byte byGuildLevel;
    public long i64GuildExp;
    public long i64GuildContribute;
    public long i64TotalGuildContribute;
    /// <summary>
    /// The emblem is three parts, mark, pattern and outline, and each part has its own colour byte.
    /// </summary>
    public byte byGuildMark;
    public byte byGuildMarkColor;
    public byte byGuildPattern;
    public byte byGuildPatternColor;
    public byte byGuildOutline;
    public byte byGuildOutlineColor;
    public byte byGuildAutoJoin;
    public short i16JoinLevel;
    public int i32JoinFightPower;
    public short i16Ranking;
    public long i64CreateDateTicks;
    public short i16WarID;
    public short i16WarRatingPoint;
    public long i64WarMatchGuildID;

    public cl_GuildBaseInfo()
    {
    }

    public void OnAcquire()
    {
        i64GuildID = 0;
        // Array.Clear sets each char to '\0' without allocating. A reused instance therefore shows
        // no leftover name, notice or introduction from an earlier guild.
        System.Array.Clear(strGuildName, 0, strGuildName.Length);
        System.Array.Clear(strGuildNotice, 0, strGuildNotice.Length);
        System.Array.Clear(strIntroduce, 0, strIntroduce.Length);
        byGuildLevel = 0;
        i64GuildExp = 0;
        i64GuildContribute = 0;
        i64TotalGuildContribute = 0;
        byGuildMark = 0;
        byGuildMarkColor = 0;
        byGuildPattern = 0;
        byGuildPatternColor = 0;
        byGuildOutline = 0;
        byGuildOutlineColor = 0;
        byGuildAutoJoin = 0;
        i16JoinLevel = 0;
        i32JoinFightPower = 0;
        i16Ranking = 0;
        i64CreateDateTicks = 0;
        i16WarID = 0;
        i16WarRatingPoint = 0;
        i64WarMatchGuildID = 0;
    }

    public void OnRelease()
    {
    }

    public void AddInfo(cl_GuildBaseInfo _GuildBaseInfo)
    {
        i64GuildID = _GuildBaseInfo.i64GuildID;
        // Each buffer goes by ref, so the field may end up holding a different array from the one
        // allocated above.
        TKMarshal.CharChar(_GuildBaseInfo.strGuildName, ref strGuildName);
        TKMarshal.CharChar(_GuildBaseInfo.strGuildNotice, ref strGuildNotice);
        TKMarshal.CharChar(_GuildBaseInfo.strIntroduce, ref strIntroduce);
        byGuildLevel = _GuildBaseInfo.byGuildLevel;
        i64GuildExp = _GuildBaseInfo.i64GuildExp;
        i64GuildContribute = _GuildBaseInfo.i64GuildContribute;
        i64TotalGuildContribute = _GuildBaseInfo.i64TotalGuildContribute;
        byGuildMark = _GuildBaseInfo.byGuildMark;
        byGuildMarkColor = _GuildBaseInfo.byGuildMarkColor;
        byGuildPattern = _GuildBaseInfo.byGuildPattern;
        byGuildPatternColor = _GuildBaseInfo.byGuildPatternColor;
        byGuildOutline = _GuildBaseInfo.byGuildOutline;
        byGuildOutlineColor = _GuildBaseInfo.byGuildOutlineColor;
        byGuildAutoJoin = _GuildBaseInfo.byGuildAutoJoin;
        i16JoinLevel = _GuildBaseInfo.i16JoinLevel;
        i32JoinFightPower = _GuildBaseInfo.i32JoinFightPower;
        // Ranking, creation time and the war fields are plain value copies like the rest. A later
        // change to the source does not reach this instance.
        i16Ranking = _GuildBaseInfo.i16Ranking;
        i64CreateDateTicks = _GuildBaseInfo.i64CreateDateTicks;
        i16WarID = _GuildBaseInfo.i16WarID;
        i16WarRatingPoint = _GuildBaseInfo.i16WarRatingPoint;
        i64WarMatchGuildID = _GuildBaseInfo.i64WarMatchGuildID;
    }
}
