/// <summary>Numbers of the help pages (UIHelpInfo.OpenHelpInfo) that the screens open.</summary>
public static class stInfo
{
	public static class eInfoconst
	{
		/// <summary>The hero skill page.</summary>
		public const int PCTEMPLETE = 604;
	}
}
