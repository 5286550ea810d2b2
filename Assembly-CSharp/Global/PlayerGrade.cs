// Grade of a guild member's leader hero as the guild packets carry it; bronze is the first grade.
public enum PlayerGrade
{
	eGrade_BRONZE = 0,
}
