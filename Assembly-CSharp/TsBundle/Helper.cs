using System.Collections.Generic;

namespace TsBundle
{
	public static class Helper
	{
		// Downloads every path of the list from the patch server into the cache, and calls back once
		// with all the items when the last one has ended.
		public static WWWProgress PreDownloadRequest(List<string> listPath, PostProcPerList callback, object obj = null)
		{
			List<WWWItem> listItem = new List<WWWItem>();
			WWWProgress progress = new WWWProgress(listPath.Count);
			int nLeft = listPath.Count;

			foreach (string path in listPath)
			{
				WWWItem wItem = Holder.TryGetOrCreateBundle(path, Option.defaultStackName);
				wItem.SetItemType(ItemType.CACHED);
				wItem.SetProtocol(Protocol.HTTP);
				wItem.SetCallback(delegate(IDownloadedItem item, object param)
				{
					progress.IncProgress();
					--nLeft;
					if (nLeft == 0 && callback != null)
						callback(listItem, obj);
				});
				listItem.Add(wItem);
			}

			if (listItem.Count == 0)
			{
				if (callback != null)
					callback(listItem, obj);
				return progress;
			}

			foreach (WWWItem wItem in listItem)
				TsImmortal.bundleService.RequestDownloadCoroutine(wItem, DownGroup.FIRST);

			return progress;
		}
	}
}
