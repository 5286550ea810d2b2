using System;
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The words a player may not write (ndt/filtering_word); chat, mail, notices and introductions pass through it.</summary>
public class TableFiltering_Word : NrTSingleton<TableFiltering_Word>
{
	bool _isLoaded = false;
	List<string> _listWord = new List<string>();

	private TableFiltering_Word()
	{
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded)
			return;

		// the same reading as MonoPatch.Helper_TxtToGameData: <root><path in lower case>.ndt
		NDataReader dr = new NDataReader();
		dr.UseFileNameEncryption = true;
		if (dr.LoadFrom(dr.GetFileString(strRootPath + filepath.ToLower() + ".ndt")) && dr.BeginSection("[Table]"))
		{
			foreach (NDataReader.Row row in dr)
			{
				string strWord = string.Empty;
				row.GetColumn(0, ref strWord);
				if (!string.IsNullOrEmpty(strWord))
					_listWord.Add(strWord);
			}
		}

		_isLoaded = true;
	}

	/// <summary>The message with every filtered word (any case) covered by '*', one a letter.</summary>
	public string CheckFilteringMessage(string strMessage)
	{
		if (string.IsNullOrEmpty(strMessage))
			return strMessage;

		for (int i = 0; i < _listWord.Count; i++)
		{
			string strWord = _listWord[i];
			int index = strMessage.IndexOf(strWord, StringComparison.OrdinalIgnoreCase);
			while (index >= 0)
			{
				strMessage = strMessage.Substring(0, index) + new string('*', strWord.Length) + strMessage.Substring(index + strWord.Length);
				index = strMessage.IndexOf(strWord, index + strWord.Length, StringComparison.OrdinalIgnoreCase);
			}
		}
		return strMessage;
	}
}
