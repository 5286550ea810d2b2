using UnityEngine;

/// <summary>The client's log: plain lines and error lines (an error line may carry format arguments).</summary>
public static class TsLog
{
    public static void Log(string strMessage)
    {
        Debug.Log(strMessage);
    }

    public static void LogError(string strMessage, params object[] args)
    {
        Debug.LogError(args == null || args.Length == 0 ? strMessage : string.Format(strMessage, args));
    }
}
