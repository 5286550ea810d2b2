using System.Collections.Generic;

// The system table: which contents (Define.LHC) are held back at present, with the message shown instead.
public class TableSystem
{
    private static TableSystem s_Instance;

    private readonly Dictionary<Define.LHC, string> m_dicContentLimit = new Dictionary<Define.LHC, string>();

    public static TableSystem Instance
    {
        get
        {
            if (s_Instance == null)
                s_Instance = new TableSystem();
            return s_Instance;
        }
    }

    public bool GetLHCContentLimitState(Define.LHC content)
    {
        return m_dicContentLimit.ContainsKey(content);
    }

    public string GetLHCContentLimitMessage(Define.LHC content)
    {
        string message;
        if (m_dicContentLimit.TryGetValue(content, out message))
            return message;
        return string.Empty;
    }
}
