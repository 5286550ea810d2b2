using System.Text;
using foundation;

/// <summary>
/// Fills the parameters of a table text: "{name}" in the text is replaced by the value given after "name".
/// </summary>
public class TextParser : NrTSingleton<TextParser>
{
	private TextParser()
	{
	}

	/// <summary>strResult = strSource with each "{key}" replaced by its value; the pairs are key, value, key, value, ...</summary>
	public void ReplaceParam(ref string strResult, string strSource, params object[] keyValues)
	{
		if (strSource == null)
		{
			strResult = string.Empty;
			return;
		}

		StringBuilder sb = new StringBuilder(strSource);
		for (int i = 0; i + 1 < keyValues.Length; i += 2)
		{
			if (keyValues[i] == null)
				continue;
			string value = keyValues[i + 1] == null ? string.Empty : keyValues[i + 1].ToString();
			sb.Replace("{" + keyValues[i].ToString() + "}", value);
		}
		strResult = sb.ToString();
	}

	/// <summary>The text without its NGUI color codes ("[ffffff]", "[-]").</summary>
	public string RemoveString(string strSource)
	{
		if (string.IsNullOrEmpty(strSource))
			return string.Empty;

		StringBuilder sb = new StringBuilder(strSource.Length);
		for (int i = 0; i < strSource.Length; ++i)
		{
			if (strSource[i] == '[')
			{
				int end = strSource.IndexOf(']', i);
				if (end > i && _IsColorCode(strSource.Substring(i + 1, end - i - 1)))
				{
					i = end;
					continue;
				}
			}
			sb.Append(strSource[i]);
		}
		return sb.ToString();
	}

	static bool _IsColorCode(string code)
	{
		if (code == "-")
			return true;
		if (code.Length != 6 && code.Length != 8)
			return false;
		for (int i = 0; i < code.Length; ++i)
		{
			if (!System.Uri.IsHexDigit(code[i]))
				return false;
		}
		return true;
	}
}
