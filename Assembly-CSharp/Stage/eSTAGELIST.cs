/*
 * Every member carries an explicit number, from None = 0 to FriendDungeon = 21, so adding a member
 * elsewhere shifts none of the others.
 */
namespace Stage
{
	// The IDs of the stages (StageBase.GetStageID, StageSystem.GetCurrentStageID).
	public enum eSTAGELIST
	{
		None = 0,
		Start = 1,
		SystemCheck = 2,
		Login = 3,
		NPatchLauncher = 4,
		Initialize = 5,
		PatchEvent = 6,
		PreDownload = 7,
		Lobby = 8,
		Battle = 9,
		BattleMaze = 10,
		BattleDT = 11,
		Tutorial = 12,
		Raid = 13,
		BattlePVP = 14,
		BattlePVP_3VS3 = 15,
		BattlePVP_Guild = 16,
		Defense = 17,
		Event = 18,
		NewCharacter = 19,
		PrePlay = 20,
		FriendDungeon = 21,
	}
}
