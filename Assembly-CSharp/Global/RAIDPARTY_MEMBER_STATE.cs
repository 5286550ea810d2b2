/// <summary>A raid party member's state in the party room: NORMAL until he says he is ready (WAIT for the start).</summary>
public enum RAIDPARTY_MEMBER_STATE
{
	RAIDPARTY_STATE_NORMAL = 0,
	RAIDPARTY_STATE_WAIT,
	RAIDPARTY_STATE_MATCHING,	// the start vote sends 2 when the party starts at once
}
