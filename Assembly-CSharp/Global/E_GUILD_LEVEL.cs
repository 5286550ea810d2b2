// Guild levels named by the guild packets: a guild starts at the level it is required to have when made.
public enum E_GUILD_LEVEL
{
	REQUIRE_LEVEL = 1,
}
