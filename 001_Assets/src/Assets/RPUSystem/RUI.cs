/*
 * Queues asset bundle requests, runs at most three at a time as coroutines on a persistent RPUMono
 * component, and caches the loaded bundles by lower-cased sub-path. A LoadAsync call either joins
 * an in-flight request with the same key by adding its callback, or takes a pooled RWWW and
 * enqueues it. Update then starts queued requests while the token count is below the limit, and
 * each finished request gives back its token and returns to the pool. SetDefaultService must run
 * before any download, because it fixes the URL roots, the mode and the component that hosts the
 * coroutines. Requests made between BeginProgress and EndProgress are weighted into a shared
 * progress value, and callers wait on pooled AsyncWait objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RPU
{
	public static class Service
	{
		/// <summary>
		/// Flat cache of every loaded bundle keyed by lower-cased sub-path; each entry is also in
		/// exactly one group dictionary, so both must be changed together.
		/// </summary>
		private static Dictionary<string, AssetBundle> dicAssetBundle_ = new Dictionary<string, AssetBundle>();

		/// <summary>
		/// One dictionary per AssetCacheGroup value below Max, indexed by the enum's integer value,
		/// so a whole group can be unloaded at once.
		/// </summary>
		private static Dictionary<string,AssetBundle>[] dicGroupList = new Dictionary<string, AssetBundle>[(int)AssetCacheGroup.Max];

		static Service()
		{
			for (int i = 0; i < dicGroupList.Length; ++i)
				dicGroupList[i] = new Dictionary<string, AssetBundle>();
		}

		#region [Progress]
		/// <summary>
		/// Accumulates weighted counts so that overall progress is the completed weight plus the
		/// in-progress weight, divided by the requested weight.
		/// </summary>
		internal class Progress
		{
			internal float cntTotal;
			internal float cntComplete;
			internal float curRatio;

			public Progress()
			{
			}

			public float progress
			{
				// With no requests the total is zero, so progress reads 1 instead of dividing by
				// zero. Example: weights 100 and 300 are requested, the first is done and the
				// second is half downloaded, giving (100 + 150) / 400 = 0.625.
				get { return cntTotal == 0f ? 1f : (cntComplete + curRatio) / cntTotal; }
			}

			public void AddRequestCount(float ratio)
			{
				cntTotal += ratio;
			}

			public void AddCompleteCount(float ratio)
			{
				cntComplete += ratio;
				// Completion folds the request's full weight into cntComplete, so the partial
				// ratio is dropped to avoid counting it twice.
				curRatio = 0;
			}

			public void SetCurrentRatio(float ratio)
			{
				// Holds only the latest reported value, which WWWDownloadProcess has already
				// multiplied by the request weight.
				curRatio = ratio;
			}
		}

		static Progress serviceProgress_ = new Progress();
		private static bool isProgressActive = false;
		#endregion

		private const int TOKEN_LIMIT = 3; // www request at the same time
		private static bool IsVersionControl = false;
		private static RequestQueue reQueue_ = new RequestQueue();
		internal static string remoteURL_;
		internal static string localRoot_;
		private static WWWMode mode_;
		private static int tokenCount_ = 0;
		private static RPUMono rpuMono_;

		private static Core.Memory.ObjectPool<RWWW> wwwPool_ = new Core.Memory.ObjectPool<RWWW>(64, 4);

		private static ExtPatchInfo GetPatchInfo;

		#region [As Set Cache]
		/// <summary>
		/// The lookup lower-cases the key, so any casing finds a bundle stored by AddToAssetCache;
		/// returns null when nothing is cached.
		/// </summary>
		public static AssetBundle GetAssetCache(string keySubPath)
		{
			AssetBundle ab;
			if (dicAssetBundle_.TryGetValue(keySubPath.ToLower(), out ab))
			{
				return ab;
			}
			return null;
		}

		/// <summary>
		/// Unloads every bundle in the group and also removes its key from the flat cache; the
		/// group dictionary is cleared only after the loop because it cannot be modified while it
		/// is enumerated.
		/// </summary>
		public static void ClearGroupAssetCache(AssetCacheGroup group, bool unloadAllLoadedObject)
		{
			var dic = dicGroupList[(int)group];

			foreach (var item in dic) { // unload all assetbundle
				item.Value.Unload(unloadAllLoadedObject);
				dicAssetBundle_.Remove(item.Key);
			}
			dic.Clear();
		}

		public static void ClearAllAssetCache(bool unloadAllLoadedObject)
		{
			// Group dictionaries are only emptied here; their bundles are unloaded below through
			// the flat cache, which holds the same entries.
			for (AssetCacheGroup group = AssetCacheGroup.DontDestroy; group < AssetCacheGroup.Max; ++group)
			{
				dicGroupList[(int)group].Clear();
			}

			// clear asset bundle
			foreach (var ab in dicAssetBundle_.Values) {
				ab.Unload(unloadAllLoadedObject); // not remove dic contained assetbundle or it will cause a error 
			}
			dicAssetBundle_.Clear(); 
		}

		// keySubPath must be lower case
		internal static void AddToAssetCache(AssetCacheGroup group, string keySubPath, AssetBundle ab)
		{
			// Lower-casing again keeps both dictionaries on the same keys that GetAssetCache and
			// the request queue use.
			keySubPath = keySubPath.ToLower();

			// A duplicate key is logged and dropped: the first bundle stays cached and neither
			// dictionary changes.
			if (dicAssetBundle_.ContainsKey(keySubPath))
			{
				Debug.LogWarning(string.Format("RPU: ABCache add duplicated asset - {0}", keySubPath));
				return;
			}

			var dic = dicGroupList[(int)group];
			dic.Add(keySubPath, ab);
			dicAssetBundle_.Add(keySubPath, ab);
		}
		#endregion

		public static float progress
		{
			get { return serviceProgress_.progress; }
		}

		public static float cntTotal
		{
			get { return serviceProgress_.cntTotal; }
		}

		public static void BeginProgress()
		{
			// 활성화된 진행이 종료되지 않았다면 새로 시작할 수 없다
			if (isProgressActive)
			{
				Debug.LogWarning("RPU: BeginProgress Invalid Begin/End Pair.");
			}

			isProgressActive = true;
			// Requested and completed weights restart at zero, so progress reads 1 until a request
			// registers; the partial ratio is left as it is. A mismatched call only logs a warning
			// and still restarts.
			serviceProgress_.cntComplete = serviceProgress_.cntTotal = 0;
		}

		public static void EndProgress()
		{
			if (!isProgressActive)
			{
				Debug.LogWarning("RPU: EndProgress Invalid Begin/End Pair.");
			}

			// Only clears the flag; requests already tied to serviceProgress_ keep updating it
			// until they finish.
			isProgressActive = false;
		}

		public static void SetVersionControl(bool onOff)
		{
			// Must be set before SetDefaultService for the custom cache to be initialised there;
			// it also decides whether GetHTTPVersionedFilePath_ inserts the patch path.
			IsVersionControl = onOff;
		}

		public static bool IsLocalAssetMode
		{
			get { return mode_ == WWWMode.FILE; }
		}
		public static bool WaitUnityCacheReady
		{
			get { return mode_ == WWWMode.UNITY_CACHE; }
		}

		public static void SetPatchSystemFileDownloader(RPUMono.DownloadPatchListFile mobile, RPUMono.DownloadPatchListFile final, Action userCallback)
		{
			// The user callback is stored on RPUMono before the downloaders are handed over.
			RPUMono.CustomProcessAfterPatchListComplete = userCallback;

			RPUMono.SetPatchSystemFileDownloader(mobile, final);
		}

		public static void SetDefaultService(WWWMode mode, string remoteURL, string localRoot, ExtPatchInfo extPatchInfo)
		{
			string startText1 = string.Empty;
			string endText = string.Empty;
			
			// Both roots are normalised into lower-case URLs with a scheme and a trailing slash,
			// because request keys are later appended by plain concatenation.
			remoteURL = remoteURL.ToLower();
			localRoot = localRoot.ToLower();


			if (!remoteURL.StartsWith("http://") && !remoteURL.StartsWith("https://"))
			{
				startText1 = @"http://";
			}

			if (!remoteURL.EndsWith("/"))
			{
				endText = @"/";
			}

			remoteURL = string.Format("{0}{1}{2}", startText1, remoteURL, endText);


			startText1 = endText = string.Empty;

			if (!localRoot.StartsWith("file:///"))
			{
				if (localRoot.StartsWith("/"))
					startText1 = "file://";
				else
					startText1 = "file:///";
			}

			if (!localRoot.EndsWith("/") && !localRoot.EndsWith(@"\"))
			{
				endText = "/";
			}

			localRoot = string.Format("{0}{1}{2}", startText1, localRoot, endText);


			remoteURL_ = remoteURL;
			localRoot_ = localRoot;
			Debug.Log(string.Format("RPU: Initialize URL={0}, LocalRoot={1}", remoteURL_, localRoot_));
			
			GetPatchInfo = extPatchInfo;
			if (IsVersionControl)
			{
				// add custum caching
				Private.TeldetecCache.InitiailzeCustumCaching(localRoot_);
			}

			mode_ = mode;
			// Reuses the RPUMono on the ImmortalMono object when there is one, otherwise adds one;
			// every download coroutine runs on it, so Update and Reset depend on it being set
			// here.
			rpuMono_ = ImmortalMono.gameObject.GetComponent<RPUMono>();
			if (rpuMono_ == null)
			{
				rpuMono_ = ImmortalMono.gameObject.AddComponent<RPUMono>();
			}
			ImmortalMono.gameObject.SetActive(true);

			rpuMono_.SetPath(remoteURL_, localRoot_);
			UnityEngine.Object.DontDestroyOnLoad(rpuMono_);
		}

		public static void Reset()
		{
			// All coroutines are stopped, so running downloads never reach their own Release. That
			// is why the token count is zeroed directly here, and why RequestQueue.Clear returns
			// every pending and running request to the pool, which marks their AsyncWait done.
			tokenCount_ = 0;
			rpuMono_.StopAllCoroutines();

			reQueue_.Clear();

			ClearAllAssetCache(true);
		}

		public static int CountLoadedAssetBundle
		{
			get
			{
				// Counts every AssetBundle object Unity currently holds, including any that are
				// not in this cache.
				var abs = Resources.FindObjectsOfTypeAll(typeof(AssetBundle));
				return abs.Length;
			}
		}

		public static AsyncWait LoadAsyncFromFile(string keySubPath, WWWDownloadCallback callback, AssetCacheGroup acGroup)
		{
			// The LoadAsync methods differ only in the mode passed to RWWW.Set. A key that is
			// already queued or running is not fetched again: the callback joins that request and
			// the same AsyncWait is returned, even if the mode or group differ.
			keySubPath = keySubPath.ToLower();

			RWWW rwww = null;
			// Keys leave this list when a request finishes, so a later call downloads again. If
			// that bundle is cacheable, AddToAssetCache rejects it as a duplicate unless the cache
			// was cleared in between.
			if (reQueue_.TryGetValue(keySubPath, out rwww))
			{
				// 진행중인 항목에 추가

				// callback 보장
				if (rwww != null)
					rwww.AddCallback(callback);
			}
			else
			{
				// 대기열에 추가
				rwww = wwwPool_.Acquire();
				// FILE reads localRoot_ plus the key.
				rwww.Set(WWWMode.FILE, keySubPath, acGroup, callback);
				// Only new requests made while progress is active add their weight to its total.
				if (isProgressActive)
					rwww.SetProgress(serviceProgress_);
				reQueue_.Enqueue(rwww);
			}

			return rwww.GetAsyncWait();
		}

		public static AsyncWait LoadAsyncFromPureWeb(string keySubPath, WWWDownloadCallback callback, AssetCacheGroup acGroup)
		{
			keySubPath = keySubPath.ToLower();

			RWWW rwww = null;
			if (reQueue_.TryGetValue(keySubPath, out rwww))
			{
				// 진행중인 항목에 추가

				// callback 보장
				if (rwww != null)
					rwww.AddCallback(callback);
			}
			else
			{
				// 대기열에 추가
				rwww = wwwPool_.Acquire();
				// HTTP is not matched in CreateWWW_, so it falls through to remoteURL_ plus the
				// key, with no version lookup.
				rwww.Set(WWWMode.HTTP, keySubPath, acGroup, callback);
				if (isProgressActive)
					rwww.SetProgress(serviceProgress_);
				reQueue_.Enqueue(rwww);
			}

			return rwww.GetAsyncWait();
		}

		public static AsyncWait LoadAsyncFromVersionWeb(string keySubPath, WWWDownloadCallback callback, AssetCacheGroup acGroup)
		{
			keySubPath = keySubPath.ToLower();

			RWWW rwww = null;
			if (reQueue_.TryGetValue(keySubPath, out rwww))
			{
				// 진행중인 항목에 추가

				// callback 보장
				if (rwww != null)
					rwww.AddCallback(callback);
			}
			else
			{
				// 대기열에 추가
				rwww = wwwPool_.Acquire();
				// VHTTP asks the patch delegate for a versioned URL and produces no WWW at all
				// when that delegate is unset.
				rwww.Set(WWWMode.VHTTP, keySubPath, acGroup, callback);
				if (isProgressActive)
					rwww.SetProgress(serviceProgress_);
				reQueue_.Enqueue(rwww);
			}

			return rwww.GetAsyncWait();
		}

		// 등록된 다운로드 방식을 자동 선택
		public static AsyncWait LoadAsyncManagedMode(string keySubPath, WWWDownloadCallback callback, AssetCacheGroup acGroup)
		{
			keySubPath = keySubPath.ToLower();

			RWWW rwww = null;
			if (reQueue_.TryGetValue(keySubPath, out rwww))
			{
				// 진행중인 항목에 추가

				// callback 보장
				if (rwww != null)
					rwww.AddCallback(callback);
			}
			else
			{
				// 대기열에 추가
				rwww = wwwPool_.Acquire();
				// Uses the mode given to SetDefaultService, so the same call reads local files,
				// the Unity cache, the custom cache or the web depending on setup.
				rwww.Set(mode_, keySubPath, acGroup, callback);
				if (isProgressActive)
					rwww.SetProgress(serviceProgress_);
				reQueue_.Enqueue(rwww);
			}

			return rwww.GetAsyncWait();
		}

		internal static void Update()
		{
			// Starts queued requests until TOKEN_LIMIT of them hold a token; RequestQueue.Release
			// gives each token back. Example: with two running and five queued, one more starts
			// and four wait for a later call.
			while (tokenCount_ < TOKEN_LIMIT && reQueue_.QueueCount > 0)
			{
				var rwww = reQueue_.Dequeue();
				rpuMono_.StartCoroutine(rwww.WWWDownloadProcess());
				++tokenCount_;
			}
		}


		public static void InitiailzeCustumCaching_WithOutReadCachelist(string localRoot)
		{		
			Private.TeldetecCache.InitiailzeCustumCaching_WithOutReadCachelist(localRoot_);
		}

		public static void AddCacheListIncludeFileSize(string url, int nVersion, long fFilesize)
		{
			Private.TeldetecCache.AddCacheListIncludeFileSize(url, nVersion, fFilesize);
		}

		public static void SaveCacheList()
		{
			Private.TeldetecCache.SaveCacheList();
		}

		public static void Clear_CacheList()
		{
			Private.TeldetecCache.Clear_CacheList();
		}

		/// <summary>
		/// One pooled download request holding the key, mode, cache group, callbacks and progress
		/// weight; WWWDownloadProcess takes it from creating the WWW to returning itself to the
		/// pool.
		/// </summary>
		[Core.Memory.Pool(128, 16)]
		internal class RWWW : Core.Memory.IPoolable
		{
			/// <summary>
			/// Shared sink used when no progress is active, so wProgress_ can be called without
			/// null checks; its counts are never read.
			/// </summary>
			private static Progress nullProgress = new Progress();

			internal string keySubPath_;
			private WWW www_;
			private WWWMode mode_;

			private List<WWWDownloadCallback> callbackList_ = new List<WWWDownloadCallback>();

			/// <summary>
			/// Keeps the cache-save callback from being added more than once per request; reset on
			/// release.
			/// </summary>
			private bool IsTeldetecCacheSaveCallbackRegistered = false;

			internal AsyncWait asyncWait_;

			private Progress wProgress_ = nullProgress;
			private int progSize_;

			private AssetCacheGroup assetCacheGroup_;

			/// <summary>
			/// Restores the state that OnRelease leaves null, so the pool must call this before Set
			/// and SetProgress are used.
			/// </summary>
			void Core.Memory.IPoolable.OnAcquire()
			{
				asyncWait_ = null;
				wProgress_ = nullProgress;
			}

			void Core.Memory.IPoolable.OnRelease()
			{
				if (www_ != null)
					www_.Dispose();
				www_ = null;
				// Set and AddCallback only append, so the list must be emptied here before reuse.
				callbackList_.Clear();

				IsTeldetecCacheSaveCallbackRegistered = false;

				wProgress_ = null;
				progSize_ = 0;

				assetCacheGroup_ = AssetCacheGroup.None;

				// Any wait still held is marked done, so callers waiting on a request dropped by
				// Reset do not wait forever.
				if (asyncWait_ != null)
				{
					asyncWait_.isDone = true;
					asyncWait_ = null;
				}
			}

			internal void Set(WWWMode mode, string keySubPath, AssetCacheGroup acgroup, WWWDownloadCallback cc)
			{
				mode_ = mode;
				keySubPath_ = keySubPath.ToLower();
				assetCacheGroup_ = acgroup;
				callbackList_.Add(cc);
			}

			internal void SetProgress(Progress prg)
			{
				wProgress_ = prg;
				
				// get ratio if external system exist. Or retrun false.
				float dummyVersion;
				int dummySize = 0;
				string dummyPath;
				// The delegate's size becomes this request's weight; with no delegate or no patch
				// entry the weight is 1. Example: a 2048-byte entry adds 2048 to cntTotal, and an
				// unknown file adds 1.
				bool isExtPatchFile = GetPatchInfo != null && GetPatchInfo(keySubPath_, out dummyVersion, out dummySize, out dummyPath);				
				progSize_ = isExtPatchFile ? dummySize : 1;

				// A reported size of 0 or less is raised to 1, so every request adds some weight.
				if (progSize_ < 1) // protect divide by zero
					progSize_ = 1;

				wProgress_.AddRequestCount(progSize_);
			}

			internal AsyncWait GetAsyncWait()
			{
				// Taken from the AsyncWait pool on first use, so every caller joining this request
				// shares one instance; it goes back to the pool only through its Dispose.
				if (asyncWait_ == null)
					asyncWait_ = AsyncWait.awaitPool.Acquire();
				return asyncWait_;
			}

			internal void AddCallback(WWWDownloadCallback cc)
			{
				callbackList_.Add(cc);
			}

			internal IEnumerator WWWDownloadProcess()
			{
				// create WWW instance
				www_ = CreateWWW_();
				// A null WWW, from a missing patch delegate or a repeated custom-cache fetch,
				// skips loading and callbacks. It still completes the progress weight, marks the
				// wait done and releases the request.
				if (www_ != null)
				{
					while (!www_.isDone)
					{
						// Yields one frame before each sample; the ratio is scaled by the weight,
						// so 40% of a 2048 weight reports 819.2.
						yield return 0; // main thread processing for other game process
						wProgress_.SetCurrentRatio(www_.progress * progSize_);
					}

					bool isError = !string.IsNullOrEmpty(www_.error);
					if (isError)
					{
						Debug.LogError(string.Format("RPU: {0} - {1}", www_.error, www_.url));
					}

					// 정상로딩이면 캐쉬에 넣는다.
					if (!isError && assetCacheGroup_ < AssetCacheGroup.Max)
					{
						AddToAssetCache(assetCacheGroup_, keySubPath_, www_.assetBundle); // save assetbundle as cache instead of WWW
					}

					// Callbacks run one after another, each awaited to its end as a coroutine.
					// Count is re-read on every pass, so callbacks added by later joiners or by
					// WWWTeldetecCache_ still run; null entries are skipped.
					for (int i = 0; i < callbackList_.Count; ++i)
					{
						if (callbackList_[i] != null)
							yield return rpuMono_.StartCoroutine(callbackList_[i](www_, isError));
					}
				}
				// Adds the full weight even after an error, so progress still reaches 1 once every
				// request has ended.
				wProgress_.AddCompleteCount(progSize_);

				// return resources
				if (www_ != null)
					www_.Dispose();

				if (asyncWait_ != null)
				{
					asyncWait_.isDone = true;
				}

				// Frees the token and returns this object to the pool; the instance may be
				// reacquired at once, so nothing may use it afterwards.
				reQueue_.Release(this);
			}

			private WWW CreateWWW_()
			{
				if (mode_ == WWWMode.FILE)
				{
					return WWWLocalFile_(keySubPath_);
				}
				else if (mode_ == WWWMode.UNITY_CACHE)
				{
					return WWWUnityCache_(keySubPath_);
				}
				else if (mode_ == WWWMode.TELDETEC_CACHE)
				{
					return WWWTeldetecCache_(keySubPath_);
				}
				else if (mode_ == WWWMode.VHTTP)
				{
					return WWWVersionHTTP_(keySubPath_);
				}
	
				// Any mode not listed above, such as HTTP, uses the plain remote URL.
				return WWWAbsoluteURL_(keySubPath_);
			}

			private WWW WWWAbsoluteURL_(string keySubPath)
			{
				// server + ab path
				var fullcallpath = GetHTTPFilePath_(keySubPath);
				return new WWW(fullcallpath);
			}

			private WWW WWWVersionHTTP_(string keySubPath)
			{
				if (GetPatchInfo == null)
				{
					Debug.LogError("RPU: WWWVersionHTTP_() need external patch system delegate.");
					return null;
				}

				// version + no + ab path
				string fullURL;
				int fileSize;
				float version;
				GetHTTPVersionedFilePath_(keySubPath, out fullURL, out version, out fileSize);
				return new WWW(fullURL);
			}

			private WWW WWWLocalFile_(string keySubPath)
			{
				// localRoot (file:///) + ab path
				var localfilepath = GetLocalFilePath_(keySubPath);

				//소문자 변환
				localfilepath = localfilepath.ToLower();

				return new WWW(localfilepath);
			}

			private WWW WWWUnityCache_(string keySubPath)
			{
				if (GetPatchInfo == null)
				{
					Debug.LogError("RPU: WWWUnityCache_() need external patch system delegate.");
					return null;
				}

				// version + no + ab path
				string fullURL;
				int fileSize;
				float version;
				bool registeredInExternalPatchSystem = GetHTTPVersionedFilePath_(keySubPath, out fullURL, out version, out fileSize);
				if (registeredInExternalPatchSystem)
				{
					// The float version becomes the integer Unity cache version by scaling by 100
					// and truncating, so 1.25 becomes 125, and 1.257 also becomes 125.
					int uiVer = (int)(version * 100f);
					return WWW.LoadFromCacheOrDownload(fullURL, uiVer);
				}

				// not registered in server patch system
				Debug.LogWarning(string.Format("RPU: Requested url is not exist in the patch system. {0}", fullURL));
				// Without a patch entry there is no version number, so the file is downloaded as a
				// plain request.
				return new WWW(fullURL); // let it run but never get unity cache because missing version number...
			}

			/// <summary>
			/// Serves a registered file from localRoot_ when the custom cache already holds that
			/// version. Otherwise it downloads from the web and, for a non-negative version,
			/// appends a callback that saves the result once the download is done.
			/// </summary>
			private WWW WWWTeldetecCache_(string keySubPath)
			{
				if (GetPatchInfo == null)
				{
					Debug.LogError("RPU: WWWTeldetecCache_() need external patch system delegate.");
					return null;
				}

				string fullURL;
				int fileSize;
				float version;
				bool registeredInExternalPatchSystem = GetHTTPVersionedFilePath_(keySubPath, out fullURL, out version, out fileSize);

				// 패치시스템에 등록된 파일이고 현재 최신이라면 로컬에서 긁어온다.
				if (registeredInExternalPatchSystem &&
					Private.TeldetecCache.IsVersionCached(keySubPath, version))
				{
					// get from local disk
					var localfilepath = GetLocalFilePath_(keySubPath);

					//소문자 변환
					localfilepath = localfilepath.ToLower();

					return new WWW(localfilepath);
				}
				else
				{
					// The first call per request returns a web WWW; a second call before release
					// returns null, which WWWDownloadProcess treats as nothing to load.
					if (!IsTeldetecCacheSaveCallbackRegistered)
					{
						IsTeldetecCacheSaveCallbackRegistered = true;
						// 다운로드가 완료되면 콜백이 실행되어 파일시스템에 저장됨.
						if (version >= 0)
						{
							AddCallback(Private.TeldetecCache.GetCacheSaveCallback(keySubPath, version, fileSize));
						}
						else
						{
							Debug.Log(string.Format("RPU: TeldetecCache skip unversioned assetbundle. {0}", fullURL));
						}

						// get from web
						return new WWW(fullURL);
					}

					// 한번만 다운로드 한다.
					return null;
				}
			}

			private string GetLocalFilePath_(string keySubPath)
			{
				// localRoot_ already ends with a slash from SetDefaultService, so the key is
				// appended as it is.
				string localfilepath = string.Format("{0}{1}", localRoot_, keySubPath);
				return localfilepath;
			}

			private string GetHTTPFilePath_(string keySubPath)
			{
				string fullcallpath = string.Format("{0}{1}", remoteURL_, keySubPath);
				return fullcallpath;
			}

			// version + no + ab path
			private bool GetHTTPVersionedFilePath_(string keySubPath, out string fullURL, out float version, out int fileSize)
			{
				string fullPath;
				// Called without a null check on GetPatchInfo, so every caller tests the delegate
				// first.
				bool patchInfoExist = GetPatchInfo(keySubPath, out version, out fileSize, out fullPath);

				// Only with version control on and a patch entry found is the entry's path
				// inserted between remoteURL_ and the key. A slash is added when that path is
				// non-empty and the key does not start with one, so path v3 and key ui/a.ab give
				// remoteURL_ + v3/ui/a.ab.
				if (IsVersionControl && patchInfoExist)
				{
					string puttyText = string.Empty;
					if (!string.IsNullOrEmpty(fullPath) && keySubPath.IndexOf("/") != 0)
					{
						puttyText = "/";
					}

					fullURL = string.Format("{0}{1}{2}{3}", remoteURL_, fullPath, puttyText, keySubPath);
				}
				else
				{
					if (!patchInfoExist)
					{
						Debug.LogWarning(string.Format("RPU: Not found patch information. {0}", keySubPath));
					}
					
					// full url string even if external system not exist.
					fullURL = string.Format("{0}{1}", remoteURL_, keySubPath);
				}

				// Reports whether a patch entry exists, whether or not version control is on, so
				// callers still use the returned version and size.
				return patchInfoExist;
			}
		}

		// 자원 요청 목록 리스트를 관리한다.
		internal class RequestQueue
		{
			/// <summary>
			/// Requests waiting for a token, in the order they were made.
			/// </summary>
			Queue<RWWW> downloadQueue_ = new Queue<RWWW>();
			/// <summary>
			/// Every request not yet released, queued or running, keyed by lower-cased sub-path;
			/// this lets duplicate requests share one download.
			/// </summary>
			Dictionary<string, RWWW> currentDownloadList_ = new Dictionary<string, RWWW>();

			internal int QueueCount
			{
				get { return downloadQueue_.Count; }
			}

			internal RWWW PeekItem()
			{
				// Queue.Peek throws on an empty queue.
				return downloadQueue_.Peek();
			}

			internal void Enqueue(RWWW rwww)
			{
				downloadQueue_.Enqueue(rwww);
				// Dictionary.Add throws on a key that is already present, so callers check
				// TryGetValue first, as every LoadAsync method does.
				currentDownloadList_.Add(rwww.keySubPath_, rwww);
			}

			internal RWWW Dequeue()
			{
				// The entry stays in currentDownloadList_, so a running request can still be
				// joined.
				RWWW rwww = downloadQueue_.Dequeue();
				return rwww;
			}

			internal void Clear()
			{
				// Returns every tracked request to the pool without touching tokenCount_, which
				// Reset zeroes itself.
				foreach (var rwww in currentDownloadList_.Values)
				{
					wwwPool_.Release(rwww);
				}

				downloadQueue_.Clear();
				currentDownloadList_.Clear();
			}

			internal void Release(RWWW rwww)
			{
				// .Remove : On key not found return false but not return, just not remove
				currentDownloadList_.Remove(rwww.keySubPath_);
				wwwPool_.Release(rwww);
				// Gives back the token taken in Service.Update.
				tokenCount_--;
				if (tokenCount_ < 0)
				{
					Debug.LogWarning(string.Format("Invalid www download token count = {0}.", tokenCount_));
				}
			}

			internal bool TryGetValue(string key, out RWWW rwww)
			{
				rwww = null;
				return currentDownloadList_.TryGetValue(key, out rwww);
			}
		}
	}

	/// <summary>
	/// return asynchronous wait for isDone property of BetterWWW instance.
	/// </summary>
	public class AsyncWait : IDisposable, Core.Memory.IPoolable
	{
		/// <summary>
		/// Pool for the waits handed out by RWWW.GetAsyncWait.
		/// </summary>
		internal static Core.Memory.ObjectPool<AsyncWait> awaitPool = new Core.Memory.ObjectPool<AsyncWait>(64, 4);

		void IDisposable.Dispose()
		{
			// Clears isDone and returns the wait to the pool, so the holder must not read it after
			// disposing.
			isDone = false;
			awaitPool.Release(this);
		}
		
		void Core.Memory.IPoolable.OnAcquire()
		{
			isDone = false;
		}

		void Core.Memory.IPoolable.OnRelease()
		{
			// do nothing.
		}

		/// <summary>
		/// Set true when the request finishes, fails, or is released by Reset.
		/// </summary>
		public bool isDone { get; internal set; }
	}
}
