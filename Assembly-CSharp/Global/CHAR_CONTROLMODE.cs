/// <summary>Who controls a battle character (the battle slot of a created character); NONE before one is given.</summary>
public enum CHAR_CONTROLMODE
{
	NONE = 0,
}
