/// <summary>Where on the screen an effect is shown (the names TableManager reads).</summary>
public enum eEFFECT_POS
{
	TOPLEFT,
	TOPRIGHT,
	TOPMIDDLE,
	MIDDLELEFT,
	MIDDLERIGHT,
	MIDDLE,
	BOTTOM,
	MAX
}
