using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The game master commands (ndt/gmcommand). A chat line that starts with one of them is a command
/// for the server: it is neither filtered nor shown as chat.</summary>
public class TableGMCommand : NrTSingleton<TableGMCommand>
{
	bool _isLoaded = false;
	List<string> _listCommand = new List<string>();

	private TableGMCommand()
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
				string strCommand = string.Empty;
				row.GetColumn(0, ref strCommand);
				if (strCommand.Length > 0)
					_listCommand.Add(strCommand.ToLower());
			}
		}
		_isLoaded = true;
	}

	public bool IsGMCommand(string strMessage)
	{
		if (string.IsNullOrEmpty(strMessage))
			return false;
		string strLine = strMessage.TrimStart().ToLower();
		for (int i = 0; i < _listCommand.Count; ++i)
		{
			string strCommand = _listCommand[i];
			if (strLine == strCommand || strLine.StartsWith(strCommand + " "))
				return true;
		}
		return false;
	}
}
