using System.Collections.Generic;

/// <summary>The rows of one compose group of the pack item table, in file order.</summary>
public class CGroupPackItemInfo
{
	List<NrTablePackItemInfo> _listPackItemInfo = new List<NrTablePackItemInfo>();

	public void Add(NrTablePackItemInfo kInfo)
	{
		_listPackItemInfo.Add(kInfo);
	}

	public List<NrTablePackItemInfo> GetListPackItemInfo()
	{
		return _listPackItemInfo;
	}
}
