using UnityEngine;

/// <summary>The client's log: messages (with optional format arguments) go to the engine's log.</summary>
public static class TsLog
{
	public static void Log(string strFormat, params object[] args)
	{
		Debug.Log(Format(strFormat, args));
	}

	public static void LogError(string strFormat, params object[] args)
	{
		Debug.LogError(Format(strFormat, args));
	}

	static string Format(string strFormat, object[] args)
	{
		if (args == null || args.Length == 0)
			return strFormat;
		return string.Format(strFormat, args);
	}
}
