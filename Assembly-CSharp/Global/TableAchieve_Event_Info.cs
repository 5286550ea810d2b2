/*
 * Loads the achievement event rows once and looks them up by event index. LoadTXT walks the
 * [Table] section and copies each column straight into the row's fields. It turns the start and
 * end date columns into DateTime through Date. Only the first row for an event index is kept, and
 * later rows with that index are dropped. GetInfo returns null for an index with no row, and so
 * for every index when the file could not be read.
 */
using System;
using System.Collections.Generic;
using ValtaNix;
using Teldetec.COMMON;

/// <summary>The achievement events (ndt/achieve_event_info): for each event its type, texts, period and the reward
/// of completing it. Columns in the order of NrTableAchieve_Event_Info's fields; dates are "y&amp;m&amp;d&amp;h&amp;m&amp;s".</summary>
public class TableAchieve_Event_Info : foundation.NrTSingleton<TableAchieve_Event_Info>
{
	/// <summary>
	/// Set once LoadTXT has run, whether or not the file was read, so a failed load is never
	/// retried.
	/// </summary>
	private bool _isLoaded = false;
	private Dictionary<int, NrTableAchieve_Event_Info> _dicEventInfo = new Dictionary<int, NrTableAchieve_Event_Info>();

	private TableAchieve_Event_Info() {}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded == true)
			return;

		NDataReader dr = new NDataReader();
		if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr) && dr.BeginSection("[Table]"))
		{
			foreach (NDataReader.Row row in dr)
			{
				NrTableAchieve_Event_Info info = new NrTableAchieve_Event_Info();
				string temp = string.Empty;
				row.GetColumn(0, ref info.EventIndex);
				row.GetColumn(1, ref info.EventType);
				row.GetColumn(2, ref info.TextKey_TypeName);
				row.GetColumn(3, ref info.TextKey_Title);
				row.GetColumn(4, ref info.TextKey_Desc);
				row.GetColumn(5, ref temp);
				info.StartDate = Date(temp);
				temp = string.Empty;
				row.GetColumn(6, ref temp);
				info.EndDate = Date(temp);
				row.GetColumn(7, ref info.OpenPeriod);
				row.GetColumn(8, ref info.CompleteRewardUnique);
				row.GetColumn(9, ref info.CompleteRewardNum);
				if (!_dicEventInfo.ContainsKey(info.EventIndex))
					_dicEventInfo.Add(info.EventIndex, info);
			}
		}

		_isLoaded = true;
	}

	public NrTableAchieve_Event_Info GetInfo(int eventIndex)
	{
		NrTableAchieve_Event_Info info;
		if (_dicEventInfo.TryGetValue(eventIndex, out info))
			return info;
		return null;
	}

	/// <summary>
	/// Expects exactly eDT_FIELD.MAX parts separated by '&amp;', and any other count gives
	/// DateTime.MinValue. A part that is not a number makes int.Parse throw, and nothing here
	/// catches it.
	/// </summary>
	static DateTime Date(string text)
	{
		string[] parts = text.Split('&');
		if (parts.Length != (int)eDT_FIELD.MAX)
			return DateTime.MinValue;
		return new DateTime(int.Parse(parts[(int)eDT_FIELD.YEAR]), int.Parse(parts[(int)eDT_FIELD.MONTH]), int.Parse(parts[(int)eDT_FIELD.DAY]),
			int.Parse(parts[(int)eDT_FIELD.HOUR]), int.Parse(parts[(int)eDT_FIELD.MIN]), int.Parse(parts[(int)eDT_FIELD.SEC]));
	}
}
