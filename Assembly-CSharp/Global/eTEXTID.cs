/// <summary>The help pages (UIHelpInfo.OpenHelpInfo index) that the guild window opens; the guild's pages are 30x.</summary>
public enum eTEXTID
{
	GUILD_CREATE_HELP = 301,
	GUILD_INFO_HELP = 302,
}
