using UnityEngine;

namespace NPatch
{
	// The game's side of the patch launcher: the launcher core sets the stage and status from its
	// thread; the handler's Update (in the game's subclass) answers on the main thread.
	public class LauncherHandler : MonoBehaviour
	{
		public static GameObject _owner;
		public static LauncherHandler _launcherBehaviour;

		public static LauncherHandler Instance { get { return _launcherBehaviour; } }

		public bool isRunning;
		public bool isFinish;
		public bool IsFinish { get { return isFinish; } }

		public NPATCHSTAGE stage = NPATCHSTAGE.DEFAULT;
		public Status status = new Status();
		public ERRORLEVEL errorLevel = ERRORLEVEL.SUCCESS;
		public string errorString = string.Empty;
		public Launcher.Task.TaskResult taskResult = Launcher.Task.TaskResult.NONE;

		// Counts status changes so that the main thread reports progress once a change.
		public int nowCount;
		public int preCount;

		Launcher _core;
		public Launcher LanucherCore
		{
			get
			{
				if (_core == null)
					_core = new Launcher();
				return _core;
			}
		}

		public virtual void OnCheckStart() { }
		public virtual void OnProcessAtMainThread(Status status) { }
		public virtual void OnStartDownloadPack(string fileName, int order) { }
		public virtual void OnStartInstallPack(string fileName, int order) { }
		public virtual void OnEndPrepack() { }
		public virtual void OnFinish(ERRORLEVEL errorLevel, string errorString) { }
	}
}
