/// <summary>The parts of a date-time column "year-month-day-hour-min-sec" once split.</summary>
public enum eDT_FIELD
{
	YEAR,
	MONTH,
	DAY,
	HOUR,
	MIN,
	SEC,
	MAX
}
