namespace PROTOCOL
{
	/// <summary>One hero content lock sent by the game server (GS_HERO_CONTENTLIMIT_INFO_ACK sub packet): the content
	/// (Teldetec.COMMON.eHEROCONTENTLIMIT), how it opens (eHEROCONTENTLIMIT_TYPE: leader level or a scenario stage
	/// cleared, or closed until an event) and the unlock-condition text shown while it is closed.</summary>
	public class HeroContentLimitInfo
	{
		public int i32ContentLimit = 0;
		public byte byLimitType = 0;
		public int i32LimitLevel = 0;
		public int i32ScenarioID = 0;
		public int i32MapID = 0;
		public int i32FloorID = 0;
		public int i32Difficulty = 0;
		public int i32TextUnique = 0;

		public HeroContentLimitInfo()
		{
		}
	}
}
