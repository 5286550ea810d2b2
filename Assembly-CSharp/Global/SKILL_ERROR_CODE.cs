// Why the battle server stopped or reset a skill (the skill answer's error code).
public enum SKILL_ERROR_CODE : short
{
    NONE = 0,
    LOCAL_ITEMSKILL_COOL_TIME_INIT,
    LOCAL_ITEMSKILL_INIT,
    LOCAL_PLAYING_AREA_ONLYMOVE,
    LOCAL_COOLTIME,
    OTHER_AREA_INIT,
    VOLIDITY_MANA_INIT,
    FIELD_EVENT_INIT,
    MODE3LIMITCOUNT_INIT,
}
