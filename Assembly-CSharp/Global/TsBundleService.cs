using System.Collections;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;
using TsBundle;

// Downloads the items that the game asks for, one coroutine each: FILE items from the local
// patch folder, HTTP items from the patch server. Lives on the immortal object (TsImmortal).
public class TsBundleService : MonoBehaviour
{
	static HttpClient s_http;

	static string s_strDownloading = string.Empty;

	// The path of the file being downloaded now (empty when none).
	public static string DbgGetDownloadingFileInfo()
	{
		return s_strDownloading;
	}

	// Loads an asset out of a downloaded bundle in a coroutine of its own: the loader gets the item, the caller's param and the asset's name and type.
	public void RequestLoadAsync(System.Func<IDownloadedItem, object, string, System.Type, IEnumerator> loader, IDownloadedItem wItem, object param, string name, System.Type type)
	{
		StartCoroutine(loader(wItem, param, name, type));
	}

	public WWWProgress RequestDownloadCoroutine(WWWItem wItem, DownGroup group = DownGroup.RUNTIME, bool unloadAfterDownload = false)
	{
		WWWProgress progress = new WWWProgress(1);
		StartCoroutine(_Download(wItem, progress));
		return progress;
	}

	IEnumerator _Download(WWWItem wItem, WWWProgress progress)
	{
		if (wItem.isCompleteAsyncOp)
		{
			yield return null;     // a held item answers a frame later too, as a download does (the caller goes on setting up first)
			progress.IncProgress();
			if (_IsPartItem(wItem.itemType) && wItem.safeBundle != null)
				_HoldNameList(wItem.safeBundle, wItem.itemType);
			wItem.CompleteAgain();
			yield break;
		}

		s_strDownloading = wItem.assetPath;

		byte[] bytes = null;
		if (wItem.protocol == TsBundle.Protocol.HTTP)
		{
			string url = TsBundle.Option.GetProtocolRootPath(TsBundle.Protocol.HTTP) + wItem.assetPath;
			if (s_http == null)
			{
				s_http = new HttpClient();
				s_http.Timeout = System.TimeSpan.FromSeconds(10);
			}
			Task<byte[]> task = s_http.GetByteArrayAsync(url);
			while (!task.IsCompleted)
				yield return null;
			if (task.Status == TaskStatus.RanToCompletion)
				bytes = task.Result;
			else
				Debug.LogWarning("TsBundleService: download failed " + url);
		}
		else
		{
			string path = TsBundle.Option.GetRootPathWithoutProtocol(TsBundle.Protocol.FILE) + wItem.assetPath;
			yield return null;
			if (File.Exists(path))
				bytes = File.ReadAllBytes(path);
			else
				Debug.LogWarning("TsBundleService: no file " + path);
		}

		if (s_strDownloading == wItem.assetPath)
			s_strDownloading = string.Empty;
		progress.IncProgress();
		// art is not rebuilt: a model or effect bundle, shipped or not, gives the engine stand-in's blank placeholder
		AssetBundle bundle = null;
		Object mainAsset = null;
		if (wItem.itemType == ItemType.GAMEOBJECT || wItem.itemType == ItemType.USER_ASSETB)
		{
			bundle = AssetBundle.CreateFromMemoryImmediate(bytes ?? new byte[0]);
			mainAsset = bundle.LoadAsset(wItem.assetName, typeof(GameObject));
		}
		else if (_IsPartItem(wItem.itemType))
		{
			bundle = AssetBundle.CreateFromMemoryImmediate(bytes ?? new byte[0]);
			_HoldNameList(bundle, wItem.itemType);
		}
		wItem.Complete(bytes, bundle, mainAsset);
	}

	static bool _IsPartItem(ItemType itemType)
	{
		return itemType == ItemType.ANIMATION || (itemType >= ItemType.PART_HELMET && itemType <= ItemType.PART_COSTUME_DRESS);
	}

	// a leader's animation or part bundle (the animation's may be the model bundle loaded before): blank, its list of
	// animation or bone names empty
	static void _HoldNameList(AssetBundle bundle, ItemType itemType)
	{
		bundle.LoadAsset(itemType == ItemType.ANIMATION ? "animationFileNames" : "bonenames", typeof(NrHolderStrings));
	}
}
