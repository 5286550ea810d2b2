/// <summary>The spawn team of a created battle character in PvP; NONE before one is given.</summary>
public enum PvpNoreTeam
{
	NONE = 0,
}
