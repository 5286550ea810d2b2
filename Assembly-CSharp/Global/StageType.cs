// Stage IDs as the lobby actor loader compares them with StageSystem.GetCurrentStageID(): in the castle, grow and
// spa scenes the lobby heroes stand without a navigation agent. None of them is a stage of this client (the
// stages that exist are the ids of Stage.eSTAGELIST), so they never match a running stage.
public enum StageType
{
	Castle = 100,
	LobbyGrow,
	LobbySpa,
}
