// Sub results of the user answers: what the user lacks for a buy.
public enum eRESULT_USER
{
    NONE = 0,
    NEED_HEART,
    ACCOUNT_NOT_ENOUGH_GEM,
    NOT_ENOUGH_ACTION_POWER,
}
