/*
 * Caches character part assets from platform-specific asset bundles: skeletons, animation sets,
 * part meshes with their bone names, and weapon objects. Each Load method adds the platform suffix
 * and ".assetbundle" to the path and answers from its dictionary at once on a hit. On a miss it
 * requests a download whose Finish handler fills the dictionary and then calls the caller's
 * callback, which travels through the download as the parameter object. Animations are keyed by
 * the caller's integer rather than the path, and RemoveAll empties every cache.
 */
using UnityEngine;
using System;
using foundation;
using System.Text;
using System.Collections;
using System.Collections.Generic;

public class PartSystem : NrTSingleton<PartSystem>
{
	/// <summary>
	/// Asset names looked up inside downloaded bundles; the handlers below pass the same strings as
	/// literals.
	/// </summary>
	private const string PARSING_SKELETON = "characterbase";

	private const string PARSING_ANIMATION = "animationFileNames";

	private const string PARSING_MESH = "rendererobject";

	private const string PARSING_BONE = "bonenames";

	/// <summary>
	/// Keyed by the integer given to LoadAnimation, not by path, so two paths given the same key
	/// share one entry.
	/// </summary>
	private Dictionary<int, PartAnimationInfo> _mapAnimationInfo = new Dictionary<int, PartAnimationInfo>();

	private Dictionary<string, GameObject> _mapSkeletonModel = new Dictionary<string, GameObject>();

	private Dictionary<string, GameObject> _mapModelMesh = new Dictionary<string, GameObject>();

	/// <summary>
	/// Filled together with _mapModelMesh under the same key, which LoadModelMesh relies on when it
	/// reads both on a cache hit.
	/// </summary>
	private Dictionary<string, NrHolderStrings> _mapBoneNames = new Dictionary<string, NrHolderStrings>();

	private Dictionary<string, GameObject> _mapItemWeapon = new Dictionary<string, GameObject>();

	/// <summary>
	/// Part slot order; total is the count of distinct slots, 6.
	/// </summary>
	public enum ePartType
	{
		helmet,
		armor,
		glove,
		boots,
		costume_cap,
		costume_dress,
		total,
		// the part meshes of the split character model (right arm, left arm, body) load into the slots of armor, glove and boots
		r_hand = armor,
		l_hand = glove,
		body = boots,
	}

	public class PartAnimationInfo
	{
		public RuntimeAnimatorController AniController;

		public List<AnimationClip> AniClipList = new List<AnimationClip>();
	}

	private PartSystem()
	{
	}

	/// <summary>
	/// Clears each animation entry's controller and clip references, then empties all five
	/// dictionaries, so any later Load call downloads again.
	/// </summary>
	public void RemoveAll()
	{
		int num = 0;
		foreach (KeyValuePair<int, PartAnimationInfo> entry in this._mapAnimationInfo)
		{
			PartAnimationInfo value = entry.Value;
			value.AniController = null;
			num = value.AniClipList.Count;
			for (int i = 0; i < num; i++)
			{
				value.AniClipList[i] = null;
			}
			value.AniClipList = null;
			value = null;
		}
		foreach (KeyValuePair<string, GameObject> item in _mapSkeletonModel)
		{
            GameObject value2 = item.Value;
			value2 = null;
		}
		foreach (KeyValuePair<string, GameObject> item2 in _mapModelMesh)
		{
            GameObject value3 = item2.Value;
			value3 = null;
		}
		foreach (KeyValuePair<string, GameObject> item3 in _mapItemWeapon)
		{
            GameObject value4 = item3.Value;
			value4 = null;
		}
		_mapAnimationInfo.Clear();
		_mapSkeletonModel.Clear();
		_mapModelMesh.Clear();
		_mapBoneNames.Clear();
		_mapItemWeapon.Clear();
	}

	public void LoadSkeleton(string filePath, PostProcPrePartSkeleton callback)
	{
		filePath = MelreLix.StringBuilder.StringFormat("{0}{1}.assetbundle", new object[2]
		{
			filePath,
			TsPlatform.GetPlatformfixByLeader()
		});
		// A hit calls back at once, while a miss calls back later from the download path, so
		// callers must handle either timing.
		if (_mapSkeletonModel.ContainsKey(filePath))
		{
			if (callback != null)
			{
				GameObject gameObject = _mapSkeletonModel[filePath];
				callback(gameObject);
			}
		}
		else
		{
			TsBundle.WWWItem wWWItem = TsBundle.Holder.TryGetOrCreateBundle(filePath, TsBundle.Option.defaultStackName);
			wWWItem.SetItemType(TsBundle.ItemType.GAMEOBJECT);
			// The callback is stored as the parameter object and cast back to
			// PostProcPrePartSkeleton once loading ends.
			wWWItem.SetCallback(FinishDownloadSkeleton, callback);
			TsImmortal.bundleService.RequestDownloadCoroutine(wWWItem);
		}
	}

	public void FinishDownloadSkeleton(TsBundle.IDownloadedItem wItem, object kParamObj)
	{
		// If the bundle can't be accessed, nothing is cached and the callback is never called.
		if (wItem.canAccessAssetBundle)
		{
			TsImmortal.bundleService.RequestLoadAsync(_OnLoadAsyncSkeleton, wItem, kParamObj, "characterbase", typeof(GameObject));
		}
	}

	private IEnumerator _OnLoadAsyncSkeleton(TsBundle.IDownloadedItem wItem, object kParamObj, string name, Type type)
	{
        AssetBundleRequest kAssetBundleRequest = wItem.safeBundle.LoadAssetAsync(name, typeof(GameObject));
        GameObject kObjectOriginal = null;
        // Yields each frame until the async load is done, so the callback runs on a later frame.
        while (!kAssetBundleRequest.isDone)
		{
			yield return true;
		}
        kObjectOriginal = kAssetBundleRequest.asset as GameObject;
		// Only the first object loaded for a path is kept, but each finished load still passes its
		// own object to its own callback.
		if (!_mapSkeletonModel.ContainsKey(wItem.assetPath))
		{
			_mapSkeletonModel.Add(wItem.assetPath, kObjectOriginal);
		}
		if (kParamObj != null)
		{
			PostProcPrePartSkeleton postProcPrePartSkeleton = (PostProcPrePartSkeleton)kParamObj;
			postProcPrePartSkeleton(kObjectOriginal);
		}
	}

	private void _AssignSkeletonObject(GameObject skeleton)
	{
	}

	public void LoadAnimation(string filePath, int param, PostProcPrePartAni callback)
	{
		// The cache is checked before the path is built because the key is param; a hit passes
		// only the controller, not the clip list.
		if (_mapAnimationInfo.ContainsKey(param))
		{
			if (callback != null)
			{
				RuntimeAnimatorController aniController = _mapAnimationInfo[param].AniController;
				callback(aniController);
			}
			return;
		}
		filePath = MelreLix.StringBuilder.StringFormat("{0}{1}.assetbundle", new object[2]
		{
			filePath,
			TsPlatform.GetPlatformfixByLeader()
		});
		TsBundle.WWWItem wWWItem = TsBundle.Holder.TryGetOrCreateBundle(filePath, TsBundle.Option.defaultStackName);
		wWWItem.SetItemType(TsBundle.ItemType.ANIMATION);
		wWWItem.SetCallback(FinishDownloadAnimation, callback);
		// The key travels with the download item and comes back as wItem.indexParam.
		wWWItem.SetIndexParam(param);
		TsImmortal.bundleService.RequestDownloadCoroutine(wWWItem);
	}

	public void FinishDownloadAnimation(TsBundle.IDownloadedItem wItem, object kParamObj)
	{
		if (!(wItem.safeBundle == null))
		{
			int indexParam = wItem.indexParam;
            AssetBundle safeBundle = wItem.safeBundle;
            UnityEngine.Object loadedObject = safeBundle.LoadAsset("animationFileNames");
			PartAnimationInfo partAnimationInfo = new PartAnimationInfo();
			// The animationFileNames asset lists the names to load; each is tried as a clip, then
			// as an animator controller, and a name that is neither is ignored. If several
			// controllers are listed, the last one is kept.
			foreach (string item in ((NrHolderStrings)(object)loadedObject).GetContent())
			{
                AnimationClip animationClip = safeBundle.LoadAsset(item) as AnimationClip;
				if (animationClip != null)
				{
					partAnimationInfo.AniClipList.Add(animationClip);
				}
				else
				{
                    RuntimeAnimatorController runtimeAnimatorController = safeBundle.LoadAsset(item) as RuntimeAnimatorController;
					if (runtimeAnimatorController != null)
					{
						partAnimationInfo.AniController = runtimeAnimatorController;
					}
				}
			}
			if (!_mapAnimationInfo.ContainsKey(indexParam))
			{
				_mapAnimationInfo.Add(indexParam, partAnimationInfo);
			}
			if (kParamObj != null)
			{
				PostProcPrePartAni postProcPrePartAni = (PostProcPrePartAni)kParamObj;
				postProcPrePartAni(partAnimationInfo.AniController);
			}
		}
	}

	public void LoadModelMesh(string filePath, TsBundle.ItemType itemType, PostProcPrePartMesh callback)
	{
		filePath = MelreLix.StringBuilder.StringFormat("{0}{1}.assetbundle", new object[2]
		{
			filePath,
			TsPlatform.GetPlatformfixByLeader()
		});
		if (_mapModelMesh.ContainsKey(filePath))
		{
			if (callback != null)
			{
				// The callback gets the item type minus 7; for example, an item type of value 8
				// becomes 1.
				int type = (int)(itemType - 7);
				GameObject meshObj = _mapModelMesh[filePath];
				NrHolderStrings boneNames = _mapBoneNames[filePath];
				callback(meshObj, boneNames, type);
			}
		}
		else
		{
			TsBundle.WWWItem wWWItem = TsBundle.Holder.TryGetOrCreateBundle(filePath, TsBundle.Option.defaultStackName);
			wWWItem.SetItemType(itemType);
			// Of the load paths here, only meshes set load-all on the download item.
			wWWItem.SetLoadAll(true);
			wWWItem.SetCallback(FinishDownloadModelMesh, callback);
			TsImmortal.bundleService.RequestDownloadCoroutine(wWWItem);
		}
	}

	public void FinishDownloadModelMesh(TsBundle.IDownloadedItem wItem, object kParamObj)
	{
        AssetBundle safeBundle = wItem.safeBundle;
        // The mesh object and its bone-name list come from the same bundle and are cached under
        // one key, so a later hit returns both.
        AssetBundleRequest rObject = safeBundle.LoadAssetAsync("rendererobject", typeof(GameObject));
		GameObject gameObject = (GameObject)rObject.asset;
		NrHolderStrings nrHolderStrings = (NrHolderStrings)(object)safeBundle.LoadAsset("bonenames");
		if (!_mapModelMesh.ContainsKey(wItem.assetPath))
		{
			_mapModelMesh.Add(wItem.assetPath, gameObject);
			_mapBoneNames.Add(wItem.assetPath, nrHolderStrings);
		}
		if (kParamObj != null)
		{
			// Same minus-7 offset as the cache-hit path, so both paths give the callback the same
			// type.
			int type = (int)(wItem.itemType - 7);
			PostProcPrePartMesh postProcPrePartMesh = (PostProcPrePartMesh)kParamObj;
			postProcPrePartMesh(gameObject, nrHolderStrings, type);
		}
	}

	public void LoadItemWeapon(string filePath, PostProcPrePartItemWeapon callback)
	{
		filePath = MelreLix.StringBuilder.StringFormat("{0}{1}.assetbundle", new object[2]
		{
			filePath,
			TsPlatform.GetPlatformfixByLeader()
		});
		if (_mapItemWeapon.ContainsKey(filePath))
		{
			if (callback != null)
			{
				GameObject gameObject = _mapItemWeapon[filePath];
				callback(gameObject);
			}
		}
		else
		{
			TsBundle.WWWItem wWWItem = TsBundle.Holder.TryGetOrCreateBundle(filePath, TsBundle.Option.defaultStackName);
			wWWItem.SetItemType(TsBundle.ItemType.GAMEOBJECT);
			wWWItem.SetCallback(FinishDownloadItemWeapon, callback);
			TsImmortal.bundleService.RequestDownloadCoroutine(wWWItem);
		}
	}

	public void FinishDownloadItemWeapon(TsBundle.IDownloadedItem wItem, object kParamObj)
	{
        // The bundle's main asset is used when it is a GameObject; otherwise the first GameObject
        // among all assets is used, and if there is none, null is still cached and passed to the
        // callback.
        GameObject gameObject = wItem.safeBundle.mainAsset as GameObject;
		if (gameObject == null)
		{
            UnityEngine.Object[] array = wItem.safeBundle.LoadAllAssets();
			for (int i = 0; i < array.Length; i++)
			{
				if (array[i] is GameObject)
				{
					gameObject = (array[i] as GameObject);
					break;
				}
			}
		}
		if (!_mapItemWeapon.ContainsKey(wItem.assetPath))
		{
			_mapItemWeapon.Add(wItem.assetPath, gameObject);
		}
		if (kParamObj != null)
		{
			PostProcPrePartItemWeapon postProcPrePartItemWeapon = (PostProcPrePartItemWeapon)kParamObj;
			postProcPrePartItemWeapon(gameObject);
		}
	}
}
