namespace Teldetec.COMMON
{
	/// <summary>The difficulties of the daily challenge raid, one challenge reward each (reward index = difficulty + 1).</summary>
	public enum eRAID_DIFFICUTY
	{
		RAID_DIFFICUTY_1 = 0,
		RAID_DIFFICUTY_2,
		RAID_DIFFICUTY_3,
		RAID_DIFFICUTY_4,
		RAID_DIFFICUTY_5,
		RAID_DIFFICUTY_6,
		RAID_DIFFICUTY_7,
		RAID_DIFFICUTY_MAX,
	}
}
