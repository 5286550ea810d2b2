using System.Collections.Generic;
using UnityEngine;

namespace TsBundle
{
	// One bundle or file to download: its path under the protocol's root, what kind of item it is,
	// and the callbacks that get it once downloaded.
	public class WWWItem : IDownloadedItem
	{
		string _assetPath;
		string _stackName;
		ItemType _itemType = ItemType.UNDEFINED;
		Protocol _protocol = Protocol.FILE;
		// every caller that asked for the item while it was pending, each with its own param
		List<KeyValuePair<PostProcPerItem, object>> _callbacks = new List<KeyValuePair<PostProcPerItem, object>>();
		string _sceneName;
		int _indexParam;
		bool _loadAll;

		bool _isComplete;
		string _string;
		byte[] _bytes;
		AssetBundle _bundle;
		Object _mainAsset;

		public WWWItem(string assetPath, string stackName)
		{
			_assetPath = assetPath;
			_stackName = stackName;
		}

		public string assetPath { get { return _assetPath; } }
		public string assetName { get { return System.IO.Path.GetFileNameWithoutExtension(_assetPath); } }
		public string stackName { get { return _stackName; } }
		public ItemType itemType { get { return _itemType; } }
		public Protocol protocol { get { return _protocol; } }
		public string sceneName { get { return _sceneName; } }
		public int indexParam { get { return _indexParam; } }
		public bool loadAll { get { return _loadAll; } }
		public bool isCompleteAsyncOp { get { return _isComplete; } }

		public bool canAccessString { get { return _string != null; } }
		public string safeString { get { return _string ?? string.Empty; } }
		public bool canAccessBytes { get { return _bytes != null; } }
		public byte[] safeBytes { get { return _bytes; } }
		public bool canAccessAssetBundle { get { return _bundle != null; } }
		public AssetBundle safeBundle { get { return _bundle; } }
		public Object mainAsset { get { return _mainAsset; } }
		public bool unloadImmediate { get; set; }

		public void SetItemType(ItemType itemType) { _itemType = itemType; }
		public void SetProtocol(Protocol protocol) { _protocol = protocol; }
		public void SetSceneName(string sceneName) { _sceneName = sceneName; }
		public void SetIndexParam(int indexParam) { _indexParam = indexParam; }
		public void SetLoadAll(bool loadAll) { _loadAll = loadAll; }

		public void SetCallback(PostProcPerItem callback, object param = null)
		{
			_callbacks.Add(new KeyValuePair<PostProcPerItem, object>(callback, param));
		}

		// The download has ended: keep what it gave and hand it to each callback set since the last end, once.
		public void Complete(byte[] bytes, AssetBundle bundle, Object mainAsset)
		{
			_bytes = bytes;
			_string = bytes == null ? null : System.Text.Encoding.UTF8.GetString(bytes);
			_bundle = bundle;
			_mainAsset = mainAsset;
			_isComplete = true;

			var callbacks = _callbacks;
			_callbacks = new List<KeyValuePair<PostProcPerItem, object>>();
			foreach (var cb in callbacks)
				if (cb.Key != null)
					cb.Key(this, cb.Value);

			if (unloadImmediate && _bundle != null)
			{
				_bundle.Unload(false);
				_bundle = null;
			}
		}

		// An item downloaded before: hand it again to the callbacks set since.
		public void CompleteAgain()
		{
			Complete(_bytes, _bundle, _mainAsset);
		}
	}
}
