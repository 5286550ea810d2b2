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

	public void RequestDownloadCoroutine(WWWItem wItem, DownGroup group = DownGroup.RUNTIME, bool unloadAfterDownload = false)
	{
		StartCoroutine(_Download(wItem));
	}

	// Loads an asset out of a downloaded bundle in a coroutine of its own: the loader gets the item, the caller's param and the asset's name and type.
	public void RequestLoadAsync(System.Func<IDownloadedItem, object, string, System.Type, IEnumerator> loader, IDownloadedItem wItem, object param, string name, System.Type type)
	{
		StartCoroutine(loader(wItem, param, name, type));
	}

	IEnumerator _Download(WWWItem wItem)
	{
		if (wItem.isCompleteAsyncOp)
		{
			wItem.CompleteAgain();
			yield break;
		}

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

		wItem.Complete(bytes, null, null);
	}
}
