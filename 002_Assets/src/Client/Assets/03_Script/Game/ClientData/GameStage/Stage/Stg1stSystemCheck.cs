/*
 * Runs the first startup checks as coroutine tasks queued in OnEnter: bundle cache options,
 * permissions, internet reachability, the app version against the server patch list, a blocking
 * update prompt, the local file root and a country step. The tasks pass results through the two
 * bool fields. The patch-list callback sets _bAppDownLoad, which _WaitAppDownLoad waits on. The
 * offline prompt callback and _WaitNetCheck set _isNetworkConnect, which _CheckNetworkConnet waits
 * on. Each queued task yields once before doing any work.
 */
using UnityEngine;
using System.Collections;
using InHouse.Framework;
using InHouse.Framework.CoTask;
using ValtaNix;


namespace GameStage
{
	public class Stg1stSystemCheck : StageBase
	{
		/// <summary>
		/// Set true by _FirstPatchListComplete when a server version part is higher than the local
		/// one; while it is true, _WaitAppDownLoad keeps yielding.
		/// </summary>
		bool	_bAppDownLoad;
		/// <summary>
		/// Whichever of _IsNetworkConnect or _WaitNetCheck sets this true releases the waiting loop
		/// in _CheckNetworkConnet.
		/// </summary>
		bool	_isNetworkConnect;

		
		public override int GetStageID() { return 2; }


		protected override void OnUpdateAfterStagePrework()
		{
			InHouse.Framework.StageSystem.MoveStage<StgLogin>();
		}

		public override void OnPrepareSceneChange()
		{

		}

		public override void OnEnter()
		{
			UnityEngine.Debug.Log(string.Format("{0}.OnEnter", GetType().Name));

			// NGUI Depth 와 충돌할수 있음
			if(!TsPlatform.IsEditor && TsPlatform.IsAndroid)
				StageSystem.AddCommonPararellTask(StageHelper.AutoMemoryCleanUp.Action());

			// _CheckAppVersion must stay ahead of _WaitAppDownLoad, because it waits for the
			// patch-list download whose callback decides _bAppDownLoad.
			StartTaskSerial(_TsBundleSetting());
			StartTaskSerial(_PermissionCheck());
			StartTaskSerial(_CheckNetworkConnet());
			StartTaskSerial(_CheckAppVersion());
			StartTaskSerial(_WaitAppDownLoad());
			StartTaskSerial(_SetPlatformPath());
			StartTaskSerial(_CheckCountry());
		}

		private IEnumerator _TsBundleSetting()
		{
			yield return true;
			TsCaching.useCustomCacheOnly	= true;
			TsBundle.Option.localWWW		= false;
			TsBundle.Option.usePatchDir		= true;
			NPatch.FinalPatchList.Instance.SetSkipLoad();
			TsImmortal.WakeUpBundleService();
		}

		private IEnumerator _SetPlatformPath()
		{
			yield return true;

			string filePath = string.Empty;
			// Chooses the FILE root: in the editor, the data root with backslashes turned into
			// slashes; on Android, the persistent data path plus a slash; on iPhone, a cache
			// folder under it; on any other platform, an empty string.
			if (TsPlatform.IsEditor)
			{
				filePath = Define.GetDatarootPath();
				filePath = filePath.Replace('\\', '/');
			}
			else if (TsPlatform.IsAndroid)
			{
				filePath = MelreLix.StringBuilder.StringFormat("{0}/", Application.persistentDataPath);
			}
			else if (TsPlatform.IsIPhone)
			{
				filePath = MelreLix.StringBuilder.StringFormat("{0}/art/cacheroot/", Application.persistentDataPath);
			}

			TsBundle.Option.SetProtocolRootPath(TsBundle.Protocol.FILE, filePath);
		}

		private IEnumerator _WaitAppDownLoad()
		{
			yield return true;

			if (_bAppDownLoad)
			{
				// Client, External and Demo builds get text 39 and other builds get text 96; both
				// prompts call _AppDownLoad.
				if (TsPlatform.BuildType == TsPlatform.eBuildType.Client 
					|| TsPlatform.BuildType == TsPlatform.eBuildType.External 
					|| TsPlatform.BuildType == TsPlatform.eBuildType.Demo)
				{
					UIFormManager.Instance.OpenMsgBox(
						foundation.NrTSingleton<TableTextBeforePatch>.Instance.GetText("38"),
						foundation.NrTSingleton<TableTextBeforePatch>.Instance.GetText("39"),
						_AppDownLoad
					);
				}
				else
				{
					UIFormManager.Instance.OpenMsgBox(
						foundation.NrTSingleton<TableTextBeforePatch>.Instance.GetText("38"),
						foundation.NrTSingleton<TableTextBeforePatch>.Instance.GetText("96"),
						_AppDownLoad
					);
				}
				

				// _AppDownLoad only opens a page and leaves the flag set, so this loop keeps the
				// stage waiting here.
				while (_bAppDownLoad)
				{
					yield return true;
				}
			}
		}

		/// <summary>
		/// Client, External and Demo builds open a fixed web page; other builds open the store
		/// listing for the bundle identifier through the platform operator.
		/// </summary>
		public  void _AppDownLoad(GameObject ob)
		{
			if (TsPlatform.BuildType == TsPlatform.eBuildType.Client 
				|| TsPlatform.BuildType == TsPlatform.eBuildType.External 
				|| TsPlatform.BuildType == TsPlatform.eBuildType.Demo)
			{
				Application.OpenURL("http://intra.example/DevApp/List/6");
			}
			else
			{
				var url = MelreLix.StringBuilder.StringFormat("market://details?id={0}", TsPlatform.BundleIdentifier);
				TsPlatform.Operator.ConnectGooglePlay(url);
			}
		}


		private IEnumerator _CheckNetworkConnet()
		{
			yield return true;

			if (TsPlatform.IsEditor == false && TsPlatform.IsDev() == false)
			{
				_isNetworkConnect = TsPlatform.Operator.IsConnetInternet();
				if (_isNetworkConnect == false)
				{
					UIFormManager.Instance.OpenMsgBox(
						foundation.NrTSingleton<TableTextBeforePatch>.Instance.GetText("35"),
						foundation.NrTSingleton<TableTextBeforePatch>.Instance.GetText("86"),
						_IsNetworkConnect
					);

					TsPlatform.Operator.DismissCircleProgreesDlg();

					while (_isNetworkConnect == false)
					{
						yield return true;
					}
				}
			}
		}

		/// <summary>
		/// Retry button: closes the box and checks again; if still offline, it shows a progress
		/// dialog and polls in parallel through _WaitNetCheck.
		/// </summary>
		void _IsNetworkConnect(GameObject obj)
		{
			UIFormManager.Instance.CloseMsgBox(false);
			_isNetworkConnect = TsPlatform.Operator.IsConnetInternet();
			if (_isNetworkConnect == false)
			{
				TsPlatform.Operator.ShowCircleProgreesDlg(false);

				StartTaskPararell(_WaitNetCheck());
			}
		}

		private IEnumerator _WaitNetCheck()
		{
			// Runs for 60 passes and checks the connection on every eighth: nowCount passes 7 on
			// passes 8, 16, …, 56, giving 7 checks. The flag is read on every pass, so a true set
			// elsewhere also ends the wait.
			int		checkNetCount	= 7;
			int		nowCount		= 0;
			int		waitCount		= 60;

			while ((--waitCount) >= 0)
			{
				++nowCount;
				if (nowCount > checkNetCount)
				{
					_isNetworkConnect = TsPlatform.Operator.IsConnetInternet();
					nowCount = 0;
				}

				if (_isNetworkConnect)
				{
					TsPlatform.Operator.DismissCircleProgreesDlg();
					yield break;
				}

				yield return true;
			}

			// After all 60 passes fail, the same offline prompt reopens with _IsNetworkConnect as
			// its callback, so each press starts another round.
			UIFormManager.Instance.OpenMsgBox(
				foundation.NrTSingleton<TableTextBeforePatch>.Instance.GetText("35"),
				foundation.NrTSingleton<TableTextBeforePatch>.Instance.GetText("86"),
				_IsNetworkConnect
			);

			TsPlatform.Operator.DismissCircleProgreesDlg();
		}

		private IEnumerator _CheckAppVersion()
		{
			yield return true;

			if (TsPlatform.IsAndroid || TsPlatform.IsIPhone)
			{
				TsBundle.Option.SetProtocolRootPath(TsBundle.Protocol.HTTP, TsPlatform.ResourceAddress);
			}

			if (TsPlatform.IsDev() == false)
			{
				string firstFilename = "final/package/first.patchlist.txt";
				WaitTask wTskXMLDownload = new WaitTask(_DonwloadStringXML(firstFilename, _FirstPatchListComplete));
				// ErrorCollectorStart runs after this wait, so it reads ResourceAddress after the
				// callback may have swapped it to the review address.
				yield return wTskXMLDownload;

				ErrorCollectorStart();
			}
		}
		private void _FirstPatchListComplete(TsBundle.IDownloadedItem wItem, object obj)
		{
			if (wItem.canAccessString)
			{
				NDataReader reader = new NDataReader();
				string str = wItem.safeString;
				
				if (reader.LoadFrom(str))
				{
					string serverVersion = string.Empty;
					string serverReview = string.Empty;

					reader.ReadKeyData("version", ref serverVersion);
					reader.ReadKeyData("review", ref serverReview);

					char[] token = new char[] { '.' };


					string[] serverToken = serverVersion.Split(token);
					string[] localToken = TsPlatform.VersionInfo.Split(token);

					// A local version equal to the server's review version switches to the review
					// server and resources, repoints the HTTP root and skips the comparison, so no
					// update prompt appears.
					if (!string.IsNullOrEmpty(serverReview) && TsPlatform.VersionInfo.Equals(serverReview))
					{
						TsPlatform.ServerIP = TsPlatform.ServerReview;
						TsPlatform.ResourceAddress = TsPlatform.ReviewResourceAddress;

						TsBundle.Option.SetProtocolRootPath(TsBundle.Protocol.HTTP, TsPlatform.ResourceAddress);
						_bAppDownLoad = false;
						return;
					}

					int local = -1;
					int server = -1;

					// Compares dot-separated parts from left to right and stops at the first part
					// that differs. For server 1.2.0 and local 1.1.9, part 1 compares 1 with 2,
					// the flag becomes true and the loop stops. With local 1.3.0, it compares 3
					// with 2 and stops with the flag false. A part that fails to parse counts as
					// 0.
					for (int i = 0; i < serverToken.Length; ++i)
					{
						int.TryParse(serverToken[i], out server);
						int.TryParse(localToken[i], out local);
						_bAppDownLoad = _CheckVersion(local, server);

						if (_bAppDownLoad || local > server)
							break;
					}
				}
			}
		}

		private bool _CheckVersion(int nLocal, int nServer)
		{
			Debug.LogWarning("Local::" + nLocal + ", Server::" + nServer);
			if (nLocal >= nServer)
				return false;

			return true;
		}

		IEnumerator _DonwloadStringXML(string resPath, TsBundle.PostProcPerItem callback)
		{
			yield return true;
			yield return new WaitTask(_LoadAsset(resPath, TsBundle.ItemType.USER_STRING, callback, null, true));

		}
		private static IEnumerator _LoadAsset(string path, TsBundle.ItemType type, TsBundle.PostProcPerItem callback, object obj, bool unloadAfterDownload, string stackName = null)
		{
			// Forces the HTTP protocol and hands the item to the bundle service, then yields until
			// the item's async operation completes; that wait is what lets callers wrap this in a
			// WaitTask.
			TsBundle.WWWItem wItem = TsBundle.Holder.TryGetOrCreateBundle(path, stackName);
			wItem.SetItemType(type);
			wItem.SetCallback(callback, obj);
			wItem.SetProtocol(TsBundle.Protocol.HTTP);
			TsImmortal.bundleService.RequestDownloadCoroutine(wItem, TsBundle.DownGroup.RUNTIME, unloadAfterDownload);

			while (!wItem.isCompleteAsyncOp)
			{
				yield return true;
			}
		}



		private IEnumerator _CheckCountry()
		{
			yield return true;
		}

		private IEnumerator _PermissionCheck()
		{
			yield return true;

			PermissionCheckManager.Instance.PermissionCheckStart();
			while (PermissionCheckManager.Instance.IsPermissionCheck() == false)
			{
				yield return 0;
			}

			yield return true;
		}

		public override void OnExit()
		{
			UnityEngine.Debug.Log(string.Format("{0}.OnExit", GetType().Name));
		}

		void ErrorCollectorStart()
		{
			string save_path = string.Empty;
			save_path = Application.persistentDataPath;

			int nOsType = 0;

			// Operating-system code passed to the error collector: 2 for Android, 3 for iPhone,
			// otherwise 0.
			if (TsPlatform.IsAndroid)
				nOsType = 2;
			else if (TsPlatform.IsIPhone)
				nOsType = 3;

			ErrorCollectorManager.Start(
			save_path, TsPlatform.ResourceAddress,
			new ECHandler(),
			User.Instance.UserID, nOsType, 1, TsPlatform.VersionInfo
			);

			ErrorCollectorManager.OnEnable(true, true);
		}
	}
}	// Namespace : GameStage
