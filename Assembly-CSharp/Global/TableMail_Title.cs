using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The sender names of system mails (ndt/mail_text): a mail with a SenderIndex shows this text as its sender.
/// A row is the index and the text key in the interface texts.</summary>
public class TableMail_Title : NrTSingleton<TableMail_Title>
{
	bool _isLoaded = false;
	Dictionary<int, string> _dicTextKey = new Dictionary<int, string>();

	private TableMail_Title()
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
				int iIndex = 0;
				string strTextKey = string.Empty;
				row.GetColumn(0, ref iIndex);
				row.GetColumn(1, ref strTextKey);
				if (!_dicTextKey.ContainsKey(iIndex))
					_dicTextKey.Add(iIndex, strTextKey);
			}
		}
		_isLoaded = true;
	}

	public string GetTitleText(int iIndex)
	{
		string strTextKey;
		if (!_dicTextKey.TryGetValue(iIndex, out strTextKey))
			return string.Empty;
		return NrTSingleton<TableText>.Instance.GetTextByInterface(strTextKey);
	}
}
