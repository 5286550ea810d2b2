/*
 * Start stores the user, OS, game type and version and hooks Unity's log callback, and OnEnable
 * chooses whether errors, exceptions or both are kept. Each kept log becomes a pipe-joined entry
 * that is appended to Collected and handed, together with its stack trace, to the handler when one
 * is set. Nothing is collected until OnEnable passes true for at least one kind.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ValtaNix
{
	// Collects the errors and exceptions that the client logs, to be sent to the error
	// collector server with the user, OS and version they happened under.
	public static class ErrorCollectorManager
	{
		static string s_savePath = string.Empty;
		static string s_serverAddress = string.Empty;
		static ECHandler s_handler;
		static long s_userID;
		static int s_osType;
		static int s_gameType;
		static string s_version = string.Empty;
		static bool s_bCollectError;
		static bool s_bCollectException;
		static List<string> s_collected = new List<string>();

		public static IList<string> Collected { get { return s_collected; } }

		public static void Start(string savePath, string serverAddress, ECHandler handler, long userID, int osType, int gameType, string version)
		{
			s_savePath = savePath;
			s_serverAddress = serverAddress;
			s_handler = handler;
			s_userID = userID;
			s_osType = osType;
			s_gameType = gameType;
			s_version = version;
			// Removing before adding keeps a second call to Start from subscribing _OnLog twice,
			// which would record every log twice.
			Application.logMessageReceived -= _OnLog;
			Application.logMessageReceived += _OnLog;
		}

		public static void OnEnable(bool bCollectError, bool bCollectException)
		{
			s_bCollectError = bCollectError;
			s_bCollectException = bCollectException;
		}

		static void _OnLog(string condition, string stackTrace, LogType type)
		{
			if ((type == LogType.Error && s_bCollectError) || (type == LogType.Exception && s_bCollectException))
			{
				// For example, user 7, OS 1, game 2, version "1.0" and condition "NullRef" give
				// "7|1|2|1.0|NullRef". The stack trace is not part of the entry.
				string entry = string.Format("{0}|{1}|{2}|{3}|{4}", s_userID, s_osType, s_gameType, s_version, condition);
				s_collected.Add(entry);
				if (s_handler != null)
					s_handler.OnCollected(entry, stackTrace);
			}
		}
	}
}
