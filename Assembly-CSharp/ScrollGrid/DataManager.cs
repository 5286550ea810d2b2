using System.Collections.Generic;

namespace ScrollGrid
{
	// The data shown by a CustomGrid, one object per item. It is the very list that the form gave to Init: forms
	// clear the grid by that list's count (RemoveRange(0, list.Count)) before inserting the new data.
	public class DataManager
	{
		private List<object> _totalDataList;

		public DataManager(List<object> dataList)
		{
			_totalDataList = (dataList != null) ? dataList : new List<object>();
		}

		public List<object> _TotalDataList { get { return _totalDataList; } }

		public int _TotalDataCount { get { return _totalDataList.Count; } }

		public void InsertRange(int index, List<object> dataList)
		{
			if (dataList == null)
				return;
			if (index < 0 || index > _totalDataList.Count)
				index = _totalDataList.Count;
			_totalDataList.InsertRange(index, dataList);
		}

		public void RemoveRange(int index, int count)
		{
			if (index < 0 || index >= _totalDataList.Count)
				return;
			if (index + count > _totalDataList.Count)
				count = _totalDataList.Count - index;
			if (count <= 0)
				return;
			_totalDataList.RemoveRange(index, count);
		}
	}
}
