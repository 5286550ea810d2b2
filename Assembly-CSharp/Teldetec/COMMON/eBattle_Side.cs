namespace Teldetec.COMMON
{
	/// <summary>The production (i16Production) of a battle map: a plain battle, or one whose wave ends with a boss that
	/// makes its entrance (StageBoss_AppearAction).</summary>
	public enum eBattle_Side
	{
		NONE = 0,
		BOSS = 1,
	}
}
