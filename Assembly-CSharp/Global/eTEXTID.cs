/// <summary>The help pages (UIHelpInfo.OpenHelpInfo index) that the forms open by name; the guild's pages are 30x,
/// the raid's 70x.</summary>
public enum eTEXTID
{
	GUILD_CREATE_HELP = 301,
	GUILD_INFO_HELP = 302,
	HELP_WORLD_RAID = 701,
	HELP_DAY_RAID = 702,
}
