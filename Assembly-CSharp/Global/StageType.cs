/// <summary>The lobby areas by stage id where lobby characters stand still (no path agent) and where they take the
/// light probe power: the castle, the grow yard and the spa. None of them is a stage of Stage.eSTAGELIST, so their ids
/// follow the last one there.</summary>
public enum StageType
{
	Castle = (int)Stage.eSTAGELIST.FriendDungeon + 1,
	LobbyGrow,
	LobbySpa,
}
