namespace Teldetec.COMMON
{
    /// <summary>What opens one content (eHEROCONTENTLIMIT) as the server sends it: the kind of condition
    /// (eHEROCONTENTLIMIT_TYPE), the leader level or the scenario position to reach, whether it is closed for
    /// this user now, and the notify text key shown while it is closed.</summary>
    public class HeroContentLimitInfo
    {
        public int i32ContentType;
        public byte byLimitType;
        public byte byLimit;
        public int i32LimitLevel;
        public int i32ScenarioID;
        public int i32MapID;
        public int i32FloorID;
        public int i32DifficultyLevel;
        public int i32TextKey;
    }
}
