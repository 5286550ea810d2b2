using System.Collections.Generic;
using System.Text.RegularExpressions;

// Fills the {name} parameters of a text from the text table: ReplaceParam(ref result, text, "name", value, ...).
// The text and the pairs may also come together in one object array.
public class TextParser : foundation.NrTSingleton<TextParser>
{
    private TextParser()
    {
    }

    public void ReplaceParam(ref string strResult, params object[] args)
    {
        List<object> list = new List<object>();
        _Flatten(args, list);

        if (list.Count == 0)
        {
            strResult = string.Empty;
            return;
        }

        string strText = (list[0] != null) ? list[0].ToString() : string.Empty;
        for (int i = 1; i + 1 < list.Count; i += 2)
        {
            string strName = (list[i] != null) ? list[i].ToString() : string.Empty;
            string strValue = (list[i + 1] != null) ? list[i + 1].ToString() : string.Empty;
            strText = strText.Replace("{" + strName + "}", strValue);
        }
        strResult = strText;
    }

    private static void _Flatten(object[] args, List<object> list)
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

    // The text without its NGUI colour codes ([fff1da], [-]).
    public string RemoveString(string strText)
    {
        if (string.IsNullOrEmpty(strText))
            return strText;
        return Regex.Replace(strText, @"\[([0-9a-fA-F]{6}([0-9a-fA-F]{2})?|-)\]", string.Empty);
    }
}
