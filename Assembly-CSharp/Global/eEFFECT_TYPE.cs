/// <summary>How an effect of an event is shown (the names TableManager reads: MOVE, EFFECT_POS, EVENT).</summary>
public enum eEFFECT_TYPE
{
	MOVE,
	EFFECT_POS,
	EVENT,
	MAX,
	// an effect that follows a character
	CHAREFFECT,
}
