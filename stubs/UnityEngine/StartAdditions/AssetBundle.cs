// Stand-in for Unity's AssetBundle: a bundle of assets loaded from a file or from bytes. There is
// no art here, so a bundle holds no assets; loading from it gives nothing.
namespace UnityEngine
{
    public partial class AssetBundle : Object
    {
        public Object mainAsset { get { return null; } }

        public Object LoadAsset(string name) { return null; }

        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
