using System.Collections.Generic;
using UnityEngine;

namespace Teldetec.Memory
{
    /// <summary>
    /// Loads prefabs, textures and materials from Resources once and hands the same object out afterwards.
    /// </summary>
    public static class ResourceCache
    {
        private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

        public static Object LoadFromResources(string path)
        {
            Object obj;
            if (_cache.TryGetValue(path, out obj) && obj != null)
                return obj;
            obj = Resources.Load(path);
            if (obj != null)
                _cache[path] = obj;
            return obj;
        }
    }
}
