// Stand-in for Unity's AssetBundle: a bundle of assets loaded from a file or from bytes. There is
// no art here, so a bundle holds no assets; loading from it gives nothing.
using System;

namespace UnityEngine
{
    public partial class AssetBundle : Object
    {
        public Object mainAsset { get { return null; } }

        public static AssetBundle CreateFromFile(string path) { return new AssetBundle { name = System.IO.Path.GetFileNameWithoutExtension(path) }; }
        public static AssetBundle CreateFromMemoryImmediate(byte[] binary) { return new AssetBundle(); }

        public Object LoadAsset(string name) { return null; }
        public Object[] LoadAllAssets(Type type) { return new Object[0]; }

        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
