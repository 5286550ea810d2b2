using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The guide quests (ndt/guide_quest) by number, in groups: the guide quest manager and the shortcut list
/// read a quest, its group and the last quest and group of the table.</summary>
public class TableGuide_Quest : NrTSingleton<TableGuide_Quest>
{
	bool _isLoaded = false;
	SortedDictionary<int, NrTableGuide_Quest> _dicTable = new SortedDictionary<int, NrTableGuide_Quest>();

	protected TableGuide_Quest()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableGuide_Quest kTable = new NrTableGuide_Quest();
			kTable.SetData(row);
			if (!_dicTable.ContainsKey(kTable.QuestNumber))
				_dicTable.Add(kTable.QuestNumber, kTable);
		}
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded)
			return;

		NDataReader dr = new NDataReader();
		dr.UseFileNameEncryption = true;
		if (dr.LoadFrom(dr.GetFileString(strRootPath + filepath.ToLower() + ".ndt")))
			CommonParse(dr);

		_isLoaded = true;
	}

	public NrTableGuide_Quest Get(int i32QuestNumber)
	{
		NrTableGuide_Quest kTable;
		return _dicTable.TryGetValue(i32QuestNumber, out kTable) ? kTable : null;
	}

	/// <summary>The quests of one group, in quest order.</summary>
	public List<NrTableGuide_Quest> GetGroup(short i16Group)
	{
		List<NrTableGuide_Quest> list = new List<NrTableGuide_Quest>();
		foreach (NrTableGuide_Quest kTable in _dicTable.Values)
		{
			if (kTable.QuestGroup == i16Group)
				list.Add(kTable);
		}
		return list;
	}

	/// <summary>The number of the last quest (0: no quest).</summary>
	public int GetMaxGuideQuest()
	{
		int i32Max = 0;
		foreach (int i32Number in _dicTable.Keys)
			i32Max = i32Number;
		return i32Max;
	}

	/// <summary>The last group of the table (0: no quest).</summary>
	public short GetMaxGuideQuestGroup()
	{
		short i16Max = 0;
		foreach (NrTableGuide_Quest kTable in _dicTable.Values)
		{
			if (kTable.QuestGroup > i16Max)
				i16Max = kTable.QuestGroup;
		}
		return i16Max;
	}
}
