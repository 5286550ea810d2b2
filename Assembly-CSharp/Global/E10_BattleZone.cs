/// <summary>The zones of a battle field; a PvP battle is fought in the first one.</summary>
public enum E10_BattleZone
{
	_BZ0 = 0,
}
