// Guild/agit hall scenes. This client has no such stages (Stage.eSTAGELIST), so the IDs lie past the last stage
// and StageSystem.GetCurrentStageID() never equals them.
public enum eSCENE
{
	AGIT_ENTERHALL = 101,
	GUILD_ENTERHALL,
	AGIT_VISIT_ENTERHALL,
	GUILD_DUNGEON_ENTERHALL,
	AGIT_INVADE_ENTERHALL,
	AGIT_DEFENCE_ENTERHALL,
}
