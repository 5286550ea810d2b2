namespace PROTOCOL
{
	/// <summary>One content lock sent by the game and battle servers (GS_/BS_CONTENTLIMIT_INFO_ACK sub packet):
	/// which content (Teldetec.COMMON.eCONTENTLIMIT) is closed, and for the scenario lock up to which scenario and battle map it is open.</summary>
	public class ContentLimitInfo
	{
		public int i32ContentLimit = 0;
		public byte byLimit = 0;
		public int i32ScenarioLimitValue = 0;
		public int i32BattleMapLimitValue = 0;

		public ContentLimitInfo()
		{
		}
	}
}
