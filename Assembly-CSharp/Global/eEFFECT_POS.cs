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
	MAX,
	// where an effect sits on the unit that holds it (its dummies and bones)
	NAME,
	SHOT,
	STATE,
	BONE,
	CENTER,
	TOP,
}
