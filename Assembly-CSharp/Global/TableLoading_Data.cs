/*
 * Reads the loading rows once and splits them by type into two lists: tip rows, and all other
 * rows, which are used as backgrounds. Both getters pick a random entry from their list through
 * one shared Random. Each returns an empty string while its list is empty.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The loading screen's pictures and tips (ndt/lodingpage): the loading page shows a random picture and
/// changes its tip every few seconds.</summary>
public class TableLoading_Data : NrTSingleton<TableLoading_Data>
{
	bool _isLoaded = false;
	List<NrTableLoading_Data> _listBG = new List<NrTableLoading_Data>();
	List<NrTableLoading_Data> _listTip = new List<NrTableLoading_Data>();
	System.Random _random = new System.Random();

	private TableLoading_Data()
	{
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded)
			return;

		NDataReader dr = new NDataReader();
		dr.UseFileNameEncryption = true;
		if (dr.LoadFrom(dr.GetFileString(strRootPath + filepath.ToLower() + ".ndt")) && dr.BeginSection("[Table]"))
		{
			foreach (NDataReader.Row row in dr)
			{
				NrTableLoading_Data kTable = new NrTableLoading_Data();
				kTable.SetData(row);
				// Any type other than the tip type counts as a background.
				if (kTable.byType == NrTableLoading_Data.TYPE_TIP)
					_listTip.Add(kTable);
				else
					_listBG.Add(kTable);
			}
		}
		_isLoaded = true;
	}

	/// <summary>
	/// isText receives the chosen row's bShowTip. When the list is empty, isText keeps the value
	/// the caller passed in.
	/// </summary>
	public string GetBGTextureName(ref bool isText)
	{
		if (_listBG.Count == 0)
			return string.Empty;
		NrTableLoading_Data kTable = _listBG[_random.Next(_listBG.Count)];
		isText = kTable.bShowTip;
		return kTable.strTexture;
	}

	public string GetTip()
	{
		if (_listTip.Count == 0)
			return string.Empty;
		NrTableLoading_Data kTable = _listTip[_random.Next(_listTip.Count)];
		// The row holds a text key, which the interface text table turns into the text shown.
		return NrTSingleton<TableText>.Instance.GetTextByInterface(kTable.strTextKey);
	}
}
