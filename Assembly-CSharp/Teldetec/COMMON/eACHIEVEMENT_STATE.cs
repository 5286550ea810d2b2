namespace Teldetec.COMMON
{
	/// <summary>The state of an achievement or mission (ACHIEVEMENT_QUEST_INFO.ACHIEVEMENT_State): still going,
	/// done with its reward waiting, or rewarded.</summary>
	public enum eACHIEVEMENT_STATE : byte
	{
		NOT_COMPLETE = 0,
		COMPLETE = 1,
		END = 2,
	}
}
