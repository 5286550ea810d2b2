namespace MelreLix
{
	// Why a battle stands still (InputUtility.GamePause).
	public enum eBattleRoomPause
	{
		eBattleRoom_Pause_None,
		eBattleRoom_Pause_Option,
	}
}
