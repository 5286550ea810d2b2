using System;
using Teldetec.COMMON;

/// <summary>One weekly repeating event (ranking reset, guild rank, PvP season): whether it runs, the day of the
/// week and the hour it comes round.</summary>
public class NrTableEvent_Schedule_Info
{
	public COMMON_Type.eEVENT_REPEAT_WEEK_NAME eEventName;
	public bool bActive;
	public DayOfWeek eEventRepeatWeekType;
	public short i16Repeat_Hours_value;
}
