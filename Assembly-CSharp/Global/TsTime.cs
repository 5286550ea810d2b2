// Spans of time counted in seconds (TsTime.Sec.Minute: the seconds of a minute), for the timers of the forms.
public static class TsTime
{
    public static class Sec
    {
        public const long Minute = 60;
    }
}
