// Why the battle server refused a user skill (BS_USE_USERSKILL_ACK.i16Result).
public enum RESULTCODE : short
{
    SUCCESS = 0,
    LIMIT_USESKILL,
    ALLY_USE_SKILL,
    ALREADY_USE_SKILL,
}
