/// <summary>The help pages (UIHelpInfo.OpenHelpInfo index) that the forms open by name; the guild's pages are 30x,
/// the raids' among the battle pages, 20x.</summary>
public enum eTEXTID
{
	GUILD_CREATE_HELP = 301,
	GUILD_INFO_HELP = 302,
	HELP_WORLD_RAID = 204,
	HELP_DAY_RAID = 205,
}
