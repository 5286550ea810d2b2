namespace Teldetec.COMMON
{
    /// <summary>One content of the game (eCONTENTLIMIT) as the server sends it to this user: whether it is closed,
    /// and up to two values that go with it (for SCENARIO: the scenario and the battle map that must be cleared).</summary>
    public class ContentLimitInfo
    {
        public int i32ContentType;
        public byte byLimit;
        public int i32Value1;
        public int i32Value2;
    }
}
