// Sub results of the hero answers (constellation tier up).
public enum eRESULT_HERO
{
    NONE = 0,
    NEED_MORE_POTENTIAL,
    INVALID_CONDITION_UNLOCK,
}
