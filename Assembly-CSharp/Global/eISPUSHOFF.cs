// Whether the user turned the push notices off (User.byIsPushOff, the push-off answer).
public enum eISPUSHOFF
{
    ISPUSHOFF_OFF = 0,
    ISPUSHOFF_ON = 1,
}
