/// <summary>The text colors of the screens (TextParser.GetTextColor gives each one's NGUI color code).</summary>
public enum TextColorType
{
	BASIC_WHITE = 0,
	BASIC_YELLOW,
	BASIC_DARK_RED,
}
