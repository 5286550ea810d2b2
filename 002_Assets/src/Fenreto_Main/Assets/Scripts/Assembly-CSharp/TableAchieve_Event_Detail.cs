/*
 * Holds event achievement rows, parsed with NrAchieve_Detail.SetData and indexed by Index, by
 * achievement type, and by event number then group index, along with one flat list in table order.
 * LoadTXT replaces everything under a lock. ConvertAchievementType then moves rows whose type
 * column held an event number from MAX to the event's type, and only for events
 * TableAchieve_Event_Info returns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using foundation;
using ValtaNix;
using Teldetec.COMMON;

public class TableAchieve_Event_Detail : NrTSingleton<TableAchieve_Event_Detail>
{
	private Dictionary<int, NrAchieve_Detail> _dicAchievement_Detail = new Dictionary<int, NrAchieve_Detail>();
	private Dictionary<eACHIEVEMENT_TYPE, List<NrAchieve_Detail>> _dicAchievement_Type = new Dictionary<eACHIEVEMENT_TYPE, List<NrAchieve_Detail>>();
	/// <summary>
	/// Keyed by Event_Index, then GroupIndex; each group holds a list, so several rows may share
	/// one group.
	/// </summary>
	private Dictionary<int, Dictionary<short, List<NrAchieve_Detail>>> _dicAchievement_Group = new Dictionary<int, Dictionary<short, List<NrAchieve_Detail>>>();
	private List<NrAchieve_Detail> _listAllData = new List<NrAchieve_Detail>();
	private object _lock = new object();
	private TableAchieve_Event_Detail(){}

	public bool Initialize()
	{
		return true;
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]")) { return; }

		foreach (ValtaNix.NDataReader.Row row in dr)
		{
			NrAchieve_Detail info = new NrAchieve_Detail();
			info.SetData(row);

			if (_dicAchievement_Detail.ContainsKey(info.Index) == false)
			{
				_dicAchievement_Detail.Add(info.Index, info);
				_listAllData.Add(info);

				if (false == _dicAchievement_Type.ContainsKey(info.AchievementType))
				{
					List<NrAchieve_Detail> _list = new List<NrAchieve_Detail>();
					_dicAchievement_Type.Add(info.AchievementType, _list);
				}
				_dicAchievement_Type[info.AchievementType].Add(info);

				// Event_Index is non-zero only when the type column parsed as a number, so rows
				// with a named type stay out of the group map.
				if (info.Event_Index > 0)
				{
					if (_dicAchievement_Group.ContainsKey(info.Event_Index) == false)
					{
						Dictionary<short, List<NrAchieve_Detail>> dicInGroup = new Dictionary<short, List<NrAchieve_Detail>>();
						_dicAchievement_Group.Add(info.Event_Index, dicInGroup);
					}

					if (_dicAchievement_Group[info.Event_Index].ContainsKey(info.GroupIndex) == false)
					{
						List<NrAchieve_Detail> _list = new List<NrAchieve_Detail>();
						_dicAchievement_Group[info.Event_Index].Add(info.GroupIndex, _list);
					}
					_dicAchievement_Group[info.Event_Index][info.GroupIndex].Add(info);
				}
			}
		}
	}
	
	/// <summary>
	/// Each call clears all four collections before parsing, so the table can be reloaded; the lock
	/// is taken only here.
	/// </summary>
	public void LoadTXT(string strRootPath, string filepath)
    {
		lock (_lock)
		{
			_dicAchievement_Type.Clear();
			_dicAchievement_Detail.Clear();
			_dicAchievement_Group.Clear();
			_listAllData.Clear();
			NDataReader dr = new NDataReader();
			if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
				CommonParse(dr);
		} 
	}

	public NrAchieve_Detail GetByIndex(int index)
    {
        if (_dicAchievement_Detail.ContainsKey(index) == false)
        {
            return null;
        }

        return _dicAchievement_Detail[index];
    }

	public List<NrAchieve_Detail> GetByType(eACHIEVEMENT_TYPE type)
	{
        if (_dicAchievement_Type.ContainsKey(type) == false)
		{
			return null;
		}

        return _dicAchievement_Type[type];
	}

	public List<NrAchieve_Detail> GetByGroup(int Event_Index, short groupindex)
	{
		if (_dicAchievement_Group.ContainsKey(Event_Index) == false)
		{
			return null;
		}

		if (_dicAchievement_Group[Event_Index].ContainsKey(groupindex) == false)
		{
			return null;
		}

		return _dicAchievement_Group[Event_Index][groupindex];
	}

	/// <summary>
	/// Number of distinct groups for one event, or 0 when the event has no rows.
	/// </summary>
	public int GetMaxGroupCount(short event_index)
	{
		if(_dicAchievement_Group.ContainsKey(event_index) == false)
		{
			return 0;
		}
		return _dicAchievement_Group[event_index].Count;
	}

	/// <summary>
	/// -1 means all rows; any other value counts rows with that Event_Index, so event 2 over rows
	/// 2, 2 and 5 gives 2.
	/// </summary>
	public int GetMaxCount(short event_index = -1)
	{
		if(event_index == -1)
		{
			return _listAllData.Count;
		}

		int iResult = 0;
		for(int i = 0; i < _listAllData.Count; ++i)
		{
			if (_listAllData[i].Event_Index == event_index)
			{
				iResult++;
			}
		}

		return iResult;
	}

	/// <summary>
	/// Rows whose event is unknown stay under MAX; converted rows are appended after any rows their
	/// new type list already has.
	/// </summary>
	public void ConvertAchievementType()
	{
		for (int i = 0; i < _listAllData.Count; ++i)
		{
			NrAchieve_Detail data = _listAllData[i];
			if (data.AchievementType != eACHIEVEMENT_TYPE.MAX)
			{
				continue;
			}

			NrTableAchieve_Event_Info eData = TableAchieve_Event_Info.Instance.GetInfo(data.Event_Index);
			if(eData == null)
			{
				continue;
			}

			// The MAX list exists at this point because this row was filed under MAX during
			// parsing.
			_dicAchievement_Type[eACHIEVEMENT_TYPE.MAX].Remove(data);
			data.AchievementType = eData.EventType;
			if (false == _dicAchievement_Type.ContainsKey(data.AchievementType))
			{
				_dicAchievement_Type.Add(data.AchievementType, new List<NrAchieve_Detail>());
			}
			_dicAchievement_Type[data.AchievementType].Add(data);
		}
	}
}
