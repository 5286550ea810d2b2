// How many ticks (the unit of the server's time, DateTime.Ticks) make up a span of time.
public static class TimeSpanTicks
{
    public const long TICK_TO_SEC_NUM = System.TimeSpan.TicksPerSecond;
}
