/// <summary>The places of a battle team, leader first (seven slots, as cl_BATTLESTATE_HERO holds them).</summary>
public enum eTEAMMER_POSITION
{
	LEADER = 0,
	MEMBER_1,
	MEMBER_2,
	MEMBER_3,
	MEMBER_4,
	MEMBER_5,
	MEMBER_6,
	MAX,
}
