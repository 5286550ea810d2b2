// Stand-in for Unity's Resources: text assets from real files under a Resources folder; other art
// that isn't there comes back as a blank placeholder (a GameObject whose Find/GetComponent make blanks on demand).
// A prefab's plain layout, "<path>.children" beside where the prefab would be (one child path a line), lays those
// children into its placeholder: the ones the code finds only by walking the children and comparing names, or whose
// parent it reads (a name laid out deeper is not made again as a blank direct child). After a child's path may come the
// scripts it holds, which the code looks for below the prefab's root (GetComponent(s)InChildren), and its animator as
// Animator=<the state the animator starts in>.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public partial class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset { get { return m_Asset; } }
    }

    public sealed partial class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly string[] s_TextExtensions = { "", ".txt", ".bytes", ".json", ".xml", ".csv", ".tsv", ".html", ".htm", ".yaml" };

        /// <summary>Folders searched for real resource files: &lt;run folder&gt;/Resources and &lt;current dir&gt;/Resources by default.</summary>
        public static readonly List<string> SearchFolders = new List<string>();

        static IEnumerable<string> Folders()
        {
            if (SearchFolders.Count > 0) return SearchFolders;
            return new string[] { Path.Combine(Application.RunFolder, "Resources"), Path.Combine(Directory.GetCurrentDirectory(), "Resources") };
        }

        internal static string FindFile(string path)
        {
            foreach (string folder in Folders())
                foreach (string ext in s_TextExtensions)
                {
                    string f = Path.Combine(folder, path + ext);
                    if (File.Exists(f)) return f;
                }
            return null;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            Type type = systemTypeInstance ?? typeof(Object);
            string file = FindFile(path);
            if (file != null && (type == typeof(Object) || type == typeof(TextAsset)))
            {
                TextAsset t = new TextAsset(File.ReadAllBytes(file));
                t.name = Path.GetFileName(path);
                return t;
            }
            if (type == typeof(TextAsset)) return null;

            string key = type.FullName + ":" + path;
            Object cached;
            if (s_Cache.TryGetValue(key, out cached) && cached) return cached;
            Object asset = Placeholder(path, type);
            if (asset != null) s_Cache[key] = asset;
            return asset;
        }

        /// <summary>A blank asset of the given type, named after the last part of the path.</summary>
        internal static Object Placeholder(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            // Untyped, an asset is what its file holds: the sound folders hold audio clips, the rest prefabs.
            if (type == typeof(Object) && path.StartsWith("sound/", StringComparison.OrdinalIgnoreCase)) type = typeof(AudioClip);
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = GameObject.CreatePlaceholder(name);
                go.m_IsAsset = true;
                GameObject.s_All.Remove(go);
                string layout = FindFile(path + ".children");
                if (layout != null)
                    foreach (string line in File.ReadAllLines(layout))
                    {
                        string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                        if (parts.Length == 0) continue;
                        Transform child = go.m_Transform.Find(parts[0]);
                        for (int i = 1; i < parts.Length; i++)
                        {
                            string[] script = parts[i].Split('=');
                            Component c = child.gameObject.GetComponent(script[0]);
                            if (script.Length > 1) ((Animator)c).m_DefaultState = script[1];
                        }
                    }
                if (typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
                return go;
            }
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            Object o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> r = new List<Object>();
            if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(TextAsset))
            {
                foreach (string folder in Folders())
                {
                    string dir = Path.Combine(folder, path);
                    if (!Directory.Exists(dir)) continue;
                    foreach (string f in Directory.GetFiles(dir))
                    {
                        TextAsset t = new TextAsset(File.ReadAllBytes(f));
                        t.name = Path.GetFileNameWithoutExtension(f);
                        r.Add(t);
                    }
                }
            }
            return r.ToArray();
        }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            Object[] all = LoadAll(path, typeof(T));
            T[] r = new T[all.Length];
            for (int i = 0; i < all.Length; i++) r[i] = (T)all[i];
            return r;
        }
        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest r = new ResourceRequest();
            r.m_Asset = Load(path, type);
            return r;
        }
        /// <summary>Every loaded object of the type: scene objects (active or not), loaded assets and open bundles.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            List<Object> r = new List<Object>();
            foreach (GameObject go in GameObject.s_All.ToArray())
            {
                if (go.m_Destroyed) continue;
                if (type.IsInstanceOfType(go)) r.Add(go);
                foreach (Component c in go.m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) r.Add(c);
            }
            foreach (Object o in s_Cache.Values) if (o && type.IsInstanceOfType(o) && !r.Contains(o)) r.Add(o);
            foreach (AssetBundle b in AssetBundle.s_Loaded) if (type.IsInstanceOfType(b)) r.Add(b);
            return r.ToArray();
        }
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            Object[] all = FindObjectsOfTypeAll(typeof(T));
            T[] r = new T[all.Length];
            for (int i = 0; i < all.Length; i++) r[i] = (T)all[i];
            return r;
        }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
        public static void UnloadAsset(Object assetToUnload) { }
        public static T GetBuiltinResource<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
    }

    public partial class TextAsset : Object
    {
        byte[] m_Bytes;
        string m_Text;

        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Text = text ?? ""; m_Bytes = System.Text.Encoding.UTF8.GetBytes(m_Text); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public string text
        {
            get
            {
                if (m_Text == null)
                {
                    int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                    m_Text = System.Text.Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
                }
                return m_Text;
            }
        }
        public byte[] bytes { get { return m_Bytes; } }
        public override string ToString() { return text; }
    }

    public partial class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject o = (ScriptableObject)Activator.CreateInstance(type, true);
            PlayerLoop.CallMessageOn(o, "Awake");
            PlayerLoop.CallMessageOn(o, "OnEnable");
            return o;
        }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(string className)
        {
            Type t = PlayerLoop.FindType(className);
            return t == null ? null : CreateInstance(t);
        }
        public void SetDirty() { }
    }
}
