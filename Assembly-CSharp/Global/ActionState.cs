/// <summary>What a character's warp is (BS_EPU_WARP_ACK.changeState): a dash warp to a point, or the leader warping
/// to a skill's target.</summary>
public enum ActionState
{
	NONE = 0,
	WARP = 1,
	PrincipalWarpUseSkillTarget = 2,
}
