/// <summary>Numbers of the help pages (UIHelpInfo.OpenHelpInfo) by the screen that opens them.</summary>
public static class XmlHelp_Define
{
	/// <summary>
	/// Constants, not an enum, so they pass as plain ints.
	/// </summary>
	public static class eType
	{
		/// <summary>The hero setting-up (hero select) page.</summary>
		public const int xmlType_Hero_SettingUp = 603;
	}
}
