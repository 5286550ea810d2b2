// Kind of dungeon, used as the scenario key of the battle map tables (TableBattle_Map_Area).
public enum eDungeonKind
{
	FREE = 0,
}
