namespace Teldetec.Framework.Stage
{
	public static class Define
	{
		// Screens of the lobby that the store form tells apart by the current stage ID. None of
		// them is a stage of its own (see Stage.eSTAGELIST), so they never match the current stage.
		public enum eSTAGE
		{
			BATTLE_STAGE_SELECT = 101,
			CHALLENGE_MAIN = 102,
			CHALLENGE_PVP = 103,
			CHALLENGE_MAZE = 104,
			CHALLENGE_ETC = 105,
			CHALLENGE_RAID = 106,
		}
	}
}
