using System.Collections.Generic;
using System.Text;
using foundation;

/// <summary>
/// Fills the parameters of a table text: "{name}" or "@name@" in the text is replaced by the value given after "name".
/// ReplaceParam(ref result, text, "name", value, ...); the text and the pairs may also come in one object array.
/// </summary>
public class TextParser : NrTSingleton<TextParser>
{
	private TextParser()
	{
	}

	/// <summary>strResult = the text with each "{key}" and "@key@" replaced by its value; args are the text, then key, value, key, value, ...</summary>
	public void ReplaceParam(ref string strResult, params object[] args)
	{
		List<object> list = new List<object>();
		_Flatten(args, list);

		if (list.Count == 0 || list[0] == null)
		{
			strResult = string.Empty;
			return;
		}

		StringBuilder sb = new StringBuilder(list[0].ToString());
		for (int i = 1; i + 1 < list.Count; i += 2)
		{
			if (list[i] == null)
				continue;
			string value = list[i + 1] == null ? string.Empty : list[i + 1].ToString();
			sb.Replace("{" + list[i].ToString() + "}", value);
			sb.Replace("@" + list[i].ToString() + "@", value);
		}
		strResult = sb.ToString();
	}

	static void _Flatten(object[] args, List<object> list)
	{
		if (args == null)
			return;
		for (int i = 0; i < args.Length; i++)
		{
			object[] inner = args[i] as object[];
			if (inner != null)
				_Flatten(inner, list);
			else
				list.Add(args[i]);
		}
	}

	/// <summary>The NGUI color code that starts a text of this color ("[ffcc00]").</summary>
	public string GetTextColor(TextColorType eColor)
	{
		switch (eColor)
		{
			case TextColorType.BASIC_YELLOW: return "[ffcc00]";
			case TextColorType.BASIC_DARK_RED: return "[b40000]";
		}
		return "[ffffff]";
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
