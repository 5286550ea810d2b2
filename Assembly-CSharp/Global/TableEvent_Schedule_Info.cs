using System.Collections.Generic;
using ValtaNix;
using Teldetec.COMMON;

/// <summary>The weekly event schedule (ndt/event_schedule_info). Columns: event name, active (0/1), day of the week
/// (Sunday..Saturday), hour.</summary>
public class TableEvent_Schedule_Info : foundation.NrTSingleton<TableEvent_Schedule_Info>
{
	private bool _isLoaded = false;
	private Dictionary<COMMON_Type.eEVENT_REPEAT_WEEK_NAME, NrTableEvent_Schedule_Info> _dicSchedule = new Dictionary<COMMON_Type.eEVENT_REPEAT_WEEK_NAME, NrTableEvent_Schedule_Info>();

	private TableEvent_Schedule_Info() {}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded == true)
			return;

		NDataReader dr = new NDataReader();
		if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr) && dr.BeginSection("[Table]"))
		{
			foreach (NDataReader.Row row in dr)
			{
				NrTableEvent_Schedule_Info info = new NrTableEvent_Schedule_Info();
				if (!row.GetColumn(0, ref info.eEventName))
					continue;
				row.GetColumn(1, ref info.bActive);
				row.GetColumn(2, ref info.eEventRepeatWeekType);
				row.GetColumn(3, ref info.i16Repeat_Hours_value);
				_dicSchedule[info.eEventName] = info;
			}
		}

		_isLoaded = true;
	}

	/// <summary>The schedule of one event; an event the table does not name is not active.</summary>
	public NrTableEvent_Schedule_Info GetByEventName(COMMON_Type.eEVENT_REPEAT_WEEK_NAME eventName)
	{
		NrTableEvent_Schedule_Info info;
		if (!_dicSchedule.TryGetValue(eventName, out info))
		{
			info = new NrTableEvent_Schedule_Info();
			info.eEventName = eventName;
		}
		return info;
	}
}
