/*
 * Maps upper-cased code names to long bit values, and turns a '+'-joined list of codes into one
 * value by OR-ing their bits. Codes match regardless of letter case, and unknown ones add 0.
 */
using System.Collections.Generic;

public class AtbParse
{
    private Dictionary<string, long> m_DicValue = new Dictionary<string, long>();

	public AtbParse()
    {
    }
	
	~AtbParse()
    {
    }

    public int GetCount()
    {
        return m_DicValue.Count;
    }

    /// <summary>
    /// Keeps the first value registered for a name; later inserts of the same name in any letter
    /// case are ignored.
    /// </summary>
    public void InsertCodeValue(string strCode, long nCodeValue)
    {
        string strTemp = strCode.ToUpper();
        if (m_DicValue.ContainsKey(strTemp))
        {
            return;
        }

        m_DicValue.Add(strTemp, nCodeValue);
    }

    public long GetValue(string strCode)
    {
        long nValue = 0;
        if (!m_DicValue.TryGetValue(strCode.ToUpper(), out nValue))
        {
            return 0;
        }

        return nValue;
    }

    public long ParseCode(string strCodeContents)
    {
        char java = '\0';
        long nOption = 0;

        // 아이템 조합식
        if (string.IsNullOrEmpty(strCodeContents))
        {
            return 0;
        }

        string strItem = string.Empty;
        int nFirstTokenPos = 0;
        int i = 0;

        // Splits at each '+' and ORs in the trimmed token's value. For example, with FIRE=1 and
        // ICE=4, "fire + ICE" gives 1 | 4 = 5.
        for (i = 0; i < strCodeContents.Length; i++)
        {
            java = strCodeContents[i];

            if (java == ' ')
            {
                continue;
            }

            if (java == '+')
            {
                strItem = strCodeContents.Substring(nFirstTokenPos, i - nFirstTokenPos);
                nOption |= GetValue(strItem.Trim());
                nFirstTokenPos = i + 1;
            }
        }

        if (i > nFirstTokenPos + 1)
        {
            strItem = strCodeContents.Substring(nFirstTokenPos, i - nFirstTokenPos);
            nOption |= GetValue(strItem.Trim());
        }

        return nOption;
    }

    /// <summary>
    /// Returns the stored names, already upper-cased, in dictionary enumeration order.
    /// </summary>
    public string[] GetString()
    {
        var strCodes = m_DicValue.Keys;
        string[] strRet = new string[strCodes.Count];
        int nIndex = 0;
        foreach (string code in strCodes)
        {
            strRet[nIndex] = code;
            nIndex++;
            if (nIndex >= strCodes.Count)
            {
                break;
            }
        }

        return strRet;
    }
}
