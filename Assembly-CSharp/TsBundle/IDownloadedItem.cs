using UnityEngine;

namespace TsBundle
{
	// What a finished download gives to its callback.
	public interface IDownloadedItem
	{
		string assetPath { get; }
		string assetName { get; }
		ItemType itemType { get; }
		int indexParam { get; }
		bool isCompleteAsyncOp { get; }

		/// <summary>
		/// Each canAccess flag goes with the safe value declared after it.
		/// </summary>
		bool canAccessString { get; }
		string safeString { get; }
		bool canAccessBytes { get; }
		byte[] safeBytes { get; }
		bool canAccessAssetBundle { get; }
		AssetBundle safeBundle { get; }
		Object mainAsset { get; }

		// Set by the callback: the item's bundle is unloaded as soon as the callback returns.
		bool unloadImmediate { get; set; }
	}
}
