using UnityEngine;

namespace TsBundle
{
    // One loaded resource as the loader hands it to a PostProcPerItem callback.
    public interface IDownloadedItem
    {
        string assetPath { get; }
        ItemType itemType { get; }
        int indexParam { get; }
        Object mainAsset { get; }
        bool canAccessAssetBundle { get; }
        AssetBundle safeBundle { get; }
        bool canAccessBytes { get; }
        byte[] safeBytes { get; }
        bool canAccessString { get; }
        string safeString { get; }
        bool unloadImmediate { get; set; }
    }
}
