// Whether the user turned the night push notices off (User.byNightPushOff, the push-off answer).
public enum eNIGHTPUSHOFF
{
    NIGHTPUSHOFF_OFF = 0,
    NIGHTPUSHOFF_ON = 1,
}
