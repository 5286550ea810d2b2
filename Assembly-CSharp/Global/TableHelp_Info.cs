using System.Collections.Generic;
using Teldetec.COMMON;
using ValtaNix;
using foundation;

/// <summary>The help (ndt/help_info): its entries in list order, each main title followed by its sub titles (sort
/// number, then main before sub, then unique index). The help form walks the list with GetTitleData, after choosing
/// with TitleSearch whether main or sub titles are taken.</summary>
public class TableHelp_Info : NrTSingleton<TableHelp_Info>
{
	public delegate bool TitleSearchCallback(NrTableHelp_Info kHelpInfo);

	public TitleSearchCallback TitleSearch = null;

	bool _isLoaded = false;
	List<NrTableHelp_Info> _listHelpInfo = new List<NrTableHelp_Info>();
	Dictionary<int, NrTableHelp_Info> _dicHelpInfo = new Dictionary<int, NrTableHelp_Info>();

	private TableHelp_Info()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableHelp_Info kTable = new NrTableHelp_Info();
			kTable.SetData(row);
			if (_dicHelpInfo.ContainsKey(kTable.nUniqueIdx))
				continue;

			_dicHelpInfo.Add(kTable.nUniqueIdx, kTable);
			_listHelpInfo.Add(kTable);
		}

		Arrange();
	}

	// Orders the list and marks on each main title where its sub titles start and end.
	void Arrange()
	{
		_listHelpInfo.Sort(delegate(NrTableHelp_Info a, NrTableHelp_Info b)
		{
			if (a.nSort != b.nSort)
				return a.nSort.CompareTo(b.nSort);
			if (a.HelpType != b.HelpType)
				return a.HelpType.CompareTo(b.HelpType);
			return a.nUniqueIdx.CompareTo(b.nUniqueIdx);
		});

		NrTableHelp_Info kMain = null;
		for (int i = 0; i < _listHelpInfo.Count; ++i)
		{
			NrTableHelp_Info kInfo = _listHelpInfo[i];
			if (kInfo.HelpType == eHELP_TYPE.MAIN)
			{
				kMain = kInfo;
				kMain.nMainEndPos = i + 1;
				kMain.nSubEndPos = i + 1;
			}
			else if (kMain != null && kMain.nSort == kInfo.nSort)
			{
				kMain.nSubEndPos = i + 1;
			}
		}
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded)
			return;

		NDataReader dr = new NDataReader();
		if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
			CommonParse(dr);

		_isLoaded = true;
	}

	public int GetHelpInfoCount()
	{
		return _listHelpInfo.Count;
	}

	public NrTableHelp_Info GetData(int nUniqueIdx)
	{
		NrTableHelp_Info kTable;
		return _dicHelpInfo.TryGetValue(nUniqueIdx, out kTable) ? kTable : null;
	}

	// The first main title of the list (0 when there is none).
	public int FirstUniqueIdx()
	{
		for (int i = 0; i < _listHelpInfo.Count; ++i)
		{
			if (_listHelpInfo[i].HelpType == eHELP_TYPE.MAIN)
				return _listHelpInfo[i].nUniqueIdx;
		}
		return 0;
	}

	// The main title that the sub titles of this sort number stand under (0 when there is none).
	public int GetParentUniqueIdx(int nSort)
	{
		for (int i = 0; i < _listHelpInfo.Count; ++i)
		{
			if (_listHelpInfo[i].HelpType == eHELP_TYPE.MAIN && _listHelpInfo[i].nSort == nSort)
				return _listHelpInfo[i].nUniqueIdx;
		}
		return 0;
	}

	public bool CheckMainTitle(NrTableHelp_Info kHelpInfo)
	{
		return kHelpInfo.HelpType == eHELP_TYPE.MAIN;
	}

	public bool CheckSubTitle(NrTableHelp_Info kHelpInfo)
	{
		return kHelpInfo.HelpType == eHELP_TYPE.SUB;
	}

	// The title line at this place of the list, when TitleSearch takes it.
	public bool GetTitleData(int index, ref UIHelpTitleData_Info titleInfo)
	{
		if (index < 0 || index >= _listHelpInfo.Count)
			return false;

		NrTableHelp_Info kInfo = _listHelpInfo[index];
		if (TitleSearch != null && !TitleSearch(kInfo))
			return false;

		titleInfo = new UIHelpTitleData_Info();
		titleInfo.nUniqueIdx = kInfo.nUniqueIdx;
		titleInfo.HelpType = kInfo.HelpType;
		titleInfo.strTitle = NrTSingleton<TableText>.Instance.GetText(kInfo.strTitleGroup, kInfo.strTitleKey);
		return true;
	}
}
