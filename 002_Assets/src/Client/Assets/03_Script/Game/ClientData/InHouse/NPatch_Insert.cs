/*
 * Connects the patch library to the game. PatchStart creates a persistent GameObject with this
 * component and a WWWBehaviour, then starts the launcher core, whose thread is aborted on quit.
 * Update runs on the main thread and turns the current stage into calls. CHECKING repeats
 * OnCheckStart each frame. PREPACKEND calls OnEndPrepack and moves on to DOWNLOADING. FINISH calls
 * OnFinish and marks both this object and the core FINISHED. Progress reaches the patch UI only
 * when nowCount has changed since the last push.
 */
using UnityEngine;
using System;
using GameStage;
using NPatch;

/// <summary>
/// 패치 라이브러리의 핸들러입니다
/// </summary>
public class NPatchLauncherBehaviour : LauncherHandler
{
	private bool _wifi_notify = false;
	private bool _wifi_confirmed = false;
	static long LIMIT_CAPACITY = 800;

	private bool _bCheckUIOpen;

	/// <summary>
	/// Once the result is SUCCESSFULLY, this returns at once, and with nothing to download it
	/// changes nothing. The editor and Wi-Fi pass straight away. On other connections the size
	/// prompt opens once, and the result stays FAILED until WifiConfirm sets the flag.
	/// </summary>
	public override void OnCheckStart()
	{
		if (this.taskResult == Launcher.Task.TaskResult.SUCCESSFULLY)
			return;
		
		if (status.totalDownloadSize > 0)
		{
			if (!_bCheckUIOpen)
			{
				this._bCheckUIOpen = true;
			}

			if (TsPlatform.IsEditor)
			{
				this.taskResult = Launcher.Task.TaskResult.SUCCESSFULLY;
			}
			else if (TsPlatform.Operator.IsWifiConnect())
			{
				UIFormManager.Instance.CloseMsgBox(false);
				this.taskResult = Launcher.Task.TaskResult.SUCCESSFULLY;
			}
			else
			{
				if (!this._wifi_notify)
				{
					string wifi_modal_title = foundation.NrTSingleton<TableTextBeforePatch>.Instance.GetText("52");
					string wifi_modal_msg_1 = foundation.NrTSingleton<TableTextBeforePatch>.Instance.GetText("53");
					string wifi_modal_msg_2 = string.Empty;
					
					// Converts bytes to megabytes with two decimals: 52428800 bytes shows as 50.00
					// MB.
					float size_mb_capacity = status.totalDownloadSize/1024f/1024f;
					string strFormat = string.Format("{0:F2}", size_mb_capacity);
					wifi_modal_msg_2 = MelreLix.StringBuilder.StringFormat(
						"{0} : {1} MB[-]",
						wifi_modal_msg_1,
						strFormat
					);
	
					UIFormManager.Instance.OpenMsgBox(
						wifi_modal_title,
						wifi_modal_msg_2,
						this.WifiConfirm
					);

					this._wifi_notify = true;
				}
				
				this.taskResult = this._wifi_confirmed
					? Launcher.Task.TaskResult.SUCCESSFULLY
					: Launcher.Task.TaskResult.FAILED;
			}	
		}
	}

	public void WifiConfirm(GameObject ob)
	{
		this._wifi_confirmed = true;
	}

	public override void OnProcessAtMainThread(Status status)
	{
		var uiNPatch = UIFormManager.Instance.GetUIForm<UINPatchLauncher>(
			"PREDOWNLOAD", "UI Root (2D)"
		);
		if (uiNPatch != null)
		{
			// Fractions for the two bars; for example, 30 of 120 bytes processed gives 0.25.
			float progressTask = (float)status.taskProcessedSize / (float)status.taskSize;
			float progressTotal = (float)status.totalProcessedSize / (float)status.totalSize;
			uiNPatch.SettingProgressbar(progressTotal, progressTask, string.Empty);
		}
	}

	public override void OnStartDownloadPack(string fileName, int order)
	{
		var uiNPatch = UIFormManager.Instance.FindUIForm<UINPatchLauncher>(
			"PREDOWNLOAD"
		);
		if (uiNPatch != null)
		{
			uiNPatch.Downloading = true;
		}
	}

	public override void OnStartInstallPack(string fileName, int order)
	{
	}

	public override void OnEndPrepack()
	{
		{
			Debug.LogError("OnEndPrepack");

			if (User.Instance.IsNewUser)
			{
				InHouse.Framework.StageSystem.MoveStage<StgPatchEvent>();
			}
		}
	}

	public override void OnFinish(ERRORLEVEL errorLevel, string errorString)
	{
		if (errorLevel == ERRORLEVEL.SUCCESS)
		{
			this._bCheckUIOpen = false;

			// FirstPatch 를 체크해줘야 돼서 추가
			if (foundation.NrTSingleton<PatchPage>.Instance.IsFirstDownload == false)
			{
				foundation.NrTSingleton<PatchPage>.Instance.FinishFirstDownload();
			}

			// Existing users tear down the launcher object here; Unity destroys it at the end of
			// the frame, so the rest of this method and Update still run.
			if (User.Instance.IsNewUser == false)
			{
				UnityEngine.GameObject.Destroy(NPatchLauncherBehaviour._owner);

				foundation.NrTSingleton<PatchPage>.Instance.FinishDownload();
			}

			// Without a new game name, the patch UI closes and auto-login starts if no socket is
			// connected; otherwise the UI stays open to show the prologue.
			if (User.Instance.IsNewGameName == false)
			{
				UIFormManager.Instance.CloseUIForm<UINPatchLauncher>("PREDOWNLOAD");
				if (!PROTOCOL.BaseNet_Game.GetInstance().IsSocketConnected())
				{
					NrAttemptLogin.Instance.StartAutoLogin();
				}
			}
			else
			{
				var uiNPatch = UIFormManager.Instance.FindUIForm<UINPatchLauncher>(
					"PREDOWNLOAD"
				);
				if (uiNPatch != null)
				{
					uiNPatch.ShowPrologInfo(true);
				}
			}
		}
		else
		{
			if (errorLevel == ERRORLEVEL.FULL_MEMORY)
			{
				UIFormManager.Instance.OpenSystemMsgBox(
					foundation.NrTSingleton<TableTextBeforePatch>.Instance.GetText("40"),
					foundation.NrTSingleton<TableTextBeforePatch>.Instance.GetText("95"),
					null
				);
			}
			else if (errorLevel == ERRORLEVEL.ERR_LOADPATCHLIST)
			{
				// A patch-list load failure shows no error box; the launcher object is removed and
				// login goes on.
				UnityEngine.GameObject.Destroy(NPatchLauncherBehaviour._owner);

				NrAttemptLogin.Instance.StartAutoLogin();
			}
			else
			{
				string line1 = foundation.NrTSingleton<TableTextBeforePatch>.Instance.GetText("41");
				// The format adds the error level and error string after text 41.
				line1 += "[error={0}]\n{1}";
				string error_msg = MelreLix.StringBuilder.StringFormat(
					line1,
					errorLevel, errorString
				);

				UIFormManager.Instance.OpenSystemMsgBox(
					foundation.NrTSingleton<TableTextBeforePatch>.Instance.GetText("40"),
					error_msg,
					null
				);
			}
			
		}
	}


	public static void PatchStart(String local_root, String url_root, String title)
	{
		// Defaults: no size-only notice, the prepack-end call only on the first patch, and an
		// empty apk version.
		NPatchLauncherBehaviour.PatchStart(local_root, url_root, title, false, true, string.Empty);
	}

	public static void PatchStart(String local_root, String url_root, String title, bool _isCallPrepackEndFuncOnlyFirstPatch)
	{
		NPatchLauncherBehaviour.PatchStart(local_root, url_root, title, false, _isCallPrepackEndFuncOnlyFirstPatch, string.Empty);
	}

	public static void PatchStart(String local_root, String url_root, String title, bool notiOnlyDownloadSize, bool _isCallPrepackEndFuncOnlyFirstPatch, string apkVersion)
	{
		NPatchLauncherBehaviour.CreateInstance();
		WWWBehaviour.CreateInstance();

		// isRunning is cleared and then holds the core's start result; if the core did not start,
		// PatchFinish is called at once.
		NPatchLauncherBehaviour._launcherBehaviour.isRunning = false;
		NPatchLauncherBehaviour._launcherBehaviour.isFinish = false;
		NPatchLauncherBehaviour._launcherBehaviour.isRunning =	NPatchLauncherBehaviour._launcherBehaviour.LanucherCore.PatchStart(
			local_root, url_root, 
			NPatchLauncherBehaviour._launcherBehaviour, title, 
			notiOnlyDownloadSize, _isCallPrepackEndFuncOnlyFirstPatch, false, apkVersion );
		if (NPatchLauncherBehaviour._launcherBehaviour.isRunning == false)
		{
			NPatchLauncherBehaviour._launcherBehaviour.LanucherCore.PatchFinish();
		}
	}

	private static void CreateInstance()
	{
		UnityEngine.Debug.Log("NPatchLauncherBehaviour");
		// Each call creates a new object and replaces both static references; DontDestroyOnLoad
		// keeps it alive across scene loads.
		NPatchLauncherBehaviour._owner = new GameObject("@NPatchLauncherBehaviour");
		NPatchLauncherBehaviour._launcherBehaviour =		NPatchLauncherBehaviour._owner.AddComponent<NPatchLauncherBehaviour>();
		NPatchLauncherBehaviour._owner.SetActive( true );

		UnityEngine.Object.DontDestroyOnLoad(NPatchLauncherBehaviour._owner);
	}

	public void Update()
	{
		switch (this.stage)
		{
		case NPATCHSTAGE.CHECKING:
			{
				this.OnCheckStart();
				break;
			}
		case NPATCHSTAGE.DOWNLOADING:
			break;
		case NPATCHSTAGE.PREPACKEND:
			{
				this.OnEndPrepack();
				this.stage = NPATCHSTAGE.DOWNLOADING;
				break;
			}
		case NPATCHSTAGE.FINISH:
			{
				this.isFinish = true;
				this.OnFinish(this.errorLevel, this.errorString);
				// Moving both stages to FINISHED keeps the FINISH branch, and so OnFinish, from
				// running again on the next frame.
				this.LanucherCore.Stage = NPATCHSTAGE.FINISHED;
				this.stage = NPATCHSTAGE.FINISHED;
				break;
			}
		}

		// Progress is pushed only when the counter has moved, not on every frame.
		if (this.nowCount != this.preCount)
		{
			this.OnProcessAtMainThread(this.status);
			this.preCount = this.nowCount;
		}
	}

	void OnApplicationQuit()
	{
		// Stops the core's patch thread before the app closes.
		NPatchLauncherBehaviour._launcherBehaviour.LanucherCore.thread.Abort();

		// 이하 npatch noti 모듈 속에 있어야 하나 귀찮으니 - 노티가 하나라고 가정했음
		Launcher._npatchNoti.CallStatic("cancel");
	}
}
