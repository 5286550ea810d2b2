/// <summary>How a guild application is sent (GS_GUILD_MEMBER_APPLICANT_REQ.byForce).</summary>
public enum eGUILD_JOIN_FORCE_TYPE
{
	GUILD_JOIN_NORMAL = 0,
	GUILD_JOIN_FORCE = 1,
}
