/// <summary>Whether the weekly rank reward was already taken (RANKREARD_CHECK_DATA.Check).</summary>
public enum eRANKREARD_CHECK
{
	eRANKREARD_NONE = 0,
	eRANKREARD_GET = 1,
}
