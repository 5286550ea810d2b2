using System;
using System.Net.Http;
using System.Threading;
using UnityEngine;

namespace NPatch
{
	// The patch launcher's core: on its own thread it fetches the final patch list from the patch
	// server and finishes. Packs are not rebuilt here, so the list brings nothing to download
	// (the handler is not asked to confirm a download); a patch server that can't be reached ends
	// the patch with ERR_LOADPATCHLIST.
	public class Launcher
	{
		public class Task
		{
			public enum TaskResult
			{
				NONE,
				SUCCESSFULLY,
				FAILED,
			}
		}

		public const string FinalPatchListName = "final/package/final.patchlist.txt";

		// The notifier of the patch's download (an Android service).
		public static AndroidJavaClass _npatchNoti = new AndroidJavaClass("com.npatch.Notification");

		public Thread thread;

		LauncherHandler _handler;
		string _localRoot;
		string _urlRoot;

		public NPATCHSTAGE Stage
		{
			get { return _handler == null ? NPATCHSTAGE.DEFAULT : _handler.stage; }
			set { if (_handler != null) _handler.stage = value; }
		}

		public bool PatchStart(string localRoot, string urlRoot, LauncherHandler handler, string title,
			bool notiOnlyDownloadSize, bool isCallPrepackEndFuncOnlyFirstPatch, bool bForce, string apkVersion)
		{
			if (handler == null || string.IsNullOrEmpty(urlRoot))
				return false;

			_handler = handler;
			_localRoot = localRoot;
			_urlRoot = urlRoot.EndsWith("/") ? urlRoot : urlRoot + "/";
			_handler.taskResult = Task.TaskResult.NONE;
			_handler.stage = NPATCHSTAGE.READYTASK;

			thread = new Thread(_Run);
			thread.IsBackground = true;
			thread.Start();
			return true;
		}

		// Ends the patch at once (nothing to run).
		public void PatchFinish()
		{
			if (_handler == null)
				return;
			_handler.stage = NPATCHSTAGE.FINISH;
		}

		void _Run()
		{
			try
			{
				using (HttpClient http = new HttpClient())
				{
					http.Timeout = TimeSpan.FromSeconds(10);
					string patchList = http.GetStringAsync(_urlRoot + FinalPatchListName).Result;
					_handler.status.totalSize = patchList.Length;
					_handler.status.totalProcessedSize = patchList.Length;
					_handler.status.totalDownloadSize = 0;
					_handler.nowCount++;

					// The local copy of the list tells the next start which version it has.
					string localList = System.IO.Path.Combine(_localRoot, FinalPatchListName);
					System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(localList));
					System.IO.File.WriteAllText(localList, patchList);
				}
			}
			catch (Exception e)
			{
				_Finish(ERRORLEVEL.ERR_LOADPATCHLIST, e.GetBaseException().Message);
				return;
			}
			_Finish(ERRORLEVEL.SUCCESS, string.Empty);
		}

		void _Finish(ERRORLEVEL errorLevel, string errorString)
		{
			_handler.errorLevel = errorLevel;
			_handler.errorString = errorString;
			_handler.stage = NPATCHSTAGE.FINISH;
		}
	}
}
