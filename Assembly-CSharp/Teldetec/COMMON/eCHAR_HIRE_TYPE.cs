namespace Teldetec.COMMON
{
	// How a hero takes part in a battle; a friend's hero that joins as a supporter takes the battle slot after
	// the team's three heroes.
	public enum eCHAR_HIRE_TYPE
	{
		NONE = 0,
		SUPPORT = 4,
	}
}
