using UnityEngine;

namespace TsBundle
{
    // A resource taken from Resources (the client's own builds hold every asset there), as a downloaded item.
    public class ResourceDownloadedItem : IDownloadedItem
    {
        private string _assetPath;
        private ItemType _itemType;
        private Object _mainAsset;

        public ResourceDownloadedItem(string assetPath, ItemType itemType, Object mainAsset)
        {
            _assetPath = assetPath;
            _itemType = itemType;
            _mainAsset = mainAsset;
        }

        public string assetPath { get { return _assetPath; } }
        public ItemType itemType { get { return _itemType; } }
        public int indexParam { get { return 0; } }
        public Object mainAsset { get { return _mainAsset; } }
        public bool canAccessAssetBundle { get { return false; } }
        public AssetBundle safeBundle { get { return null; } }
        public bool canAccessBytes { get { return false; } }
        public byte[] safeBytes { get { return null; } }
        public bool canAccessString { get { return false; } }
        public string safeString { get { return null; } }
        public bool unloadImmediate { get; set; }
    }
}
