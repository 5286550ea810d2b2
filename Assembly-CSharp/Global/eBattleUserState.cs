/// <summary>Whether a member of a PvP battle room is ready to start (PvPBattlRoomUser.state).</summary>
public enum eBattleUserState
{
	eBattleUser_NoReady = 0,
	eBattleUser_Ready = 1,
}
