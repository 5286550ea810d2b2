// Stand-in for Unity's WWW: a real download (file:// reads the file, http(s):// makes a real request with
// System.Net.Http); asset bundles that come back hold blank placeholder assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public partial class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Http = new HttpClient();
        readonly string m_Url;
        Task m_Task;
        byte[] m_Bytes;
        string m_Error;
        bool m_Done;
        Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();
        AssetBundle m_Bundle;
        Texture2D m_Texture;

        public WWW(string url) : this(url, null, (Dictionary<string, string>)null) { }
        public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data, form == null ? null : form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, (Dictionary<string, string>)null) { }
        public WWW(string url, byte[] postData, System.Collections.Hashtable headers) : this(url, postData, ToDictionary(headers)) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_Url = url;
            Start(postData, headers);
        }

        static Dictionary<string, string> ToDictionary(System.Collections.Hashtable h)
        {
            if (h == null) return null;
            Dictionary<string, string> d = new Dictionary<string, string>();
            foreach (System.Collections.DictionaryEntry e in h) d[e.Key.ToString()] = e.Value == null ? "" : e.Value.ToString();
            return d;
        }

        void Start(byte[] postData, Dictionary<string, string> headers)
        {
            string url = m_Url ?? "";
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("jar:file://", StringComparison.OrdinalIgnoreCase) || (url.Length > 0 && !url.Contains("://")))
            {
                string path = url;
                if (path.StartsWith("jar:", StringComparison.OrdinalIgnoreCase)) path = path.Substring(4);
                if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) path = path.Substring(7);
                if (path.Contains("!/assets/")) path = path.Replace("!/assets/", "/StreamingAssets/");
                path = Uri.UnescapeDataString(path);
                try { m_Bytes = File.ReadAllBytes(path); }
                catch (Exception e) { m_Error = "Couldn't open file " + path + ": " + e.Message; }
                m_Done = true;
                return;
            }
            m_Task = Task.Run(async delegate
            {
                try
                {
                    HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                    if (postData != null)
                    {
                        req.Content = new ByteArrayContent(postData);
                        string type = "application/x-www-form-urlencoded";
                        if (headers != null && headers.ContainsKey("Content-Type")) type = headers["Content-Type"];
                        req.Content.Headers.TryAddWithoutValidation("Content-Type", type);
                    }
                    if (headers != null)
                        foreach (KeyValuePair<string, string> kv in headers)
                            if (kv.Key != "Content-Type") req.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                    HttpResponseMessage res = await s_Http.SendAsync(req);
                    byte[] body = await res.Content.ReadAsByteArrayAsync();
                    Dictionary<string, string> h = new Dictionary<string, string>();
                    h["STATUS"] = "HTTP/1.1 " + (int)res.StatusCode + " " + res.ReasonPhrase;
                    foreach (KeyValuePair<string, IEnumerable<string>> kv in res.Headers) h[kv.Key.ToUpperInvariant()] = string.Join(",", kv.Value);
                    foreach (KeyValuePair<string, IEnumerable<string>> kv in res.Content.Headers) h[kv.Key.ToUpperInvariant()] = string.Join(",", kv.Value);
                    m_ResponseHeaders = h;
                    m_Bytes = body;
                    if (!res.IsSuccessStatusCode) m_Error = (int)res.StatusCode + " " + res.ReasonPhrase;
                }
                catch (Exception e) { m_Error = e.InnerException != null ? e.InnerException.Message : e.Message; }
                finally { m_Done = true; }
            });
        }

        public override bool keepWaiting { get { return !m_Done; } }
        public bool isDone { get { return m_Done; } }
        /// <summary>
        /// Both progress values stay at 0.5 until the request ends, unlike Unity, which reports how
        /// much has moved.
        /// </summary>
        public float progress { get { return m_Done ? 1f : 0.5f; } }
        public float uploadProgress { get { return m_Done ? 1f : 0.5f; } }
        public int bytesDownloaded { get { return m_Bytes == null ? 0 : m_Bytes.Length; } }
        public string url { get { return m_Url; } }
        public string error { get { return m_Done ? m_Error : null; } }
        public byte[] bytes { get { return m_Done && m_Bytes != null ? m_Bytes : new byte[0]; } }
        public int size { get { return bytes.Length; } }
        public string text
        {
            get
            {
                byte[] b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }
        public Dictionary<string, string> responseHeaders { get { return m_ResponseHeaders; } }
        public Texture2D texture
        {
            get
            {
                // The texture is made once and the same one is returned on every read, unlike
                // Unity, which makes a new Texture2D each time texture is read.
                if (m_Texture == null) { m_Texture = new Texture2D(2, 2); m_Texture.LoadImage(bytes); }
                return m_Texture;
            }
        }
        public Texture2D textureNonReadable { get { return texture; } }
        public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }
        public AssetBundle assetBundle
        {
            get
            {
                if (m_Bundle == null && m_Done && m_Error == null) m_Bundle = AssetBundle.FromUrl(m_Url);
                return m_Bundle;
            }
        }
        public AudioClip audioClip { get { return GetAudioClip(false); } }
        /// <summary>
        /// The clip is blank and named after the URL's file; the downloaded bytes and the 3D and
        /// streaming flags are ignored, unlike Unity, which decodes the audio.
        /// </summary>
        public AudioClip GetAudioClip(bool threeD) { AudioClip c = new AudioClip(); c.name = Path.GetFileNameWithoutExtension(m_Url); return c; }
        public AudioClip GetAudioClip(bool threeD, bool stream) { return GetAudioClip(threeD); }
        public ThreadPriority threadPriority { get; set; }

        /// <summary>
        /// Dispose releases nothing here, unlike Unity, and an HTTP request already started runs
        /// on.
        /// </summary>
        public void Dispose() { }

        /// <summary>
        /// No cache exists here: version, CRC and hash are ignored and each call downloads again,
        /// unlike Unity, which reuses a cached bundle of that version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash) { return new WWW(url); }
        public static string EscapeURL(string s) { return s == null ? null : Uri.EscapeDataString(s).Replace("%20", "+"); }
        /// <summary>
        /// The encoding is ignored and UTF-8 escaping is used, unlike Unity, which escapes with the
        /// given encoding.
        /// </summary>
        public static string EscapeURL(string s, Encoding e) { return EscapeURL(s); }
        public static string UnEscapeURL(string s) { return s == null ? null : Uri.UnescapeDataString(s.Replace('+', ' ')); }
        public static string UnEscapeURL(string s, Encoding e) { return UnEscapeURL(s); }
    }

    public partial struct Hash128
    {
        uint m_u32_0, m_u32_1, m_u32_2, m_u32_3;
        public Hash128(uint u32_0, uint u32_1, uint u32_2, uint u32_3) { m_u32_0 = u32_0; m_u32_1 = u32_1; m_u32_2 = u32_2; m_u32_3 = u32_3; }
        public override string ToString() { return string.Format("{0:x8}{1:x8}{2:x8}{3:x8}", m_u32_0, m_u32_1, m_u32_2, m_u32_3); }
    }

    public sealed partial class WWWForm
    {
        readonly List<KeyValuePair<string, byte[]>> m_Fields = new List<KeyValuePair<string, byte[]>>();
        readonly List<string> m_FileNames = new List<string>();
        readonly List<string> m_Types = new List<string>();
        bool m_Multipart;
        readonly string m_Boundary = "----WWWFormBoundary" + Guid.NewGuid().ToString("N");

        public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
        public void AddField(string fieldName, string value, Encoding e) { Add(fieldName, e.GetBytes(value ?? ""), null, null); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, "file.dat", "application/octet-stream"); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, "application/octet-stream"); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) { m_Multipart = true; Add(fieldName, contents, fileName, mimeType); }
        void Add(string name, byte[] value, string file, string type) { m_Fields.Add(new KeyValuePair<string, byte[]>(name, value)); m_FileNames.Add(file); m_Types.Add(type); }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> h = new Dictionary<string, string>();
                h["Content-Type"] = m_Multipart ? "multipart/form-data; boundary=\"" + m_Boundary + "\"" : "application/x-www-form-urlencoded";
                return h;
            }
        }
        public byte[] data
        {
            get
            {
                MemoryStream ms = new MemoryStream();
                if (!m_Multipart)
                {
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < m_Fields.Count; i++)
                    {
                        if (i > 0) sb.Append('&');
                        sb.Append(WWW.EscapeURL(m_Fields[i].Key)).Append('=').Append(WWW.EscapeURL(Encoding.UTF8.GetString(m_Fields[i].Value)));
                    }
                    return Encoding.UTF8.GetBytes(sb.ToString());
                }
                for (int i = 0; i < m_Fields.Count; i++)
                {
                    StringBuilder part = new StringBuilder();
                    part.Append("--").Append(m_Boundary).Append("\r\n");
                    part.Append("Content-Disposition: form-data; name=\"").Append(m_Fields[i].Key).Append('"');
                    if (m_FileNames[i] != null) part.Append("; filename=\"").Append(m_FileNames[i]).Append('"');
                    part.Append("\r\n");
                    if (m_Types[i] != null) part.Append("Content-Type: ").Append(m_Types[i]).Append("\r\n");
                    part.Append("\r\n");
                    byte[] head = Encoding.UTF8.GetBytes(part.ToString());
                    ms.Write(head, 0, head.Length);
                    ms.Write(m_Fields[i].Value, 0, m_Fields[i].Value.Length);
                    ms.Write(new byte[] { 13, 10 }, 0, 2);
                }
                byte[] end = Encoding.UTF8.GetBytes("--" + m_Boundary + "--\r\n");
                ms.Write(end, 0, end.Length);
                return ms.ToArray();
            }
        }
    }

    public partial class AssetBundleRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset { get { return m_Asset; } }
        public Object[] allAssets { get { return m_Asset == null ? new Object[0] : new Object[] { m_Asset }; } }
    }
    public partial class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle m_Bundle;
        public AssetBundle assetBundle { get { return m_Bundle; } }
    }

    /// <summary>A bundle's assets are not rebuilt: every asset asked for is a blank placeholder of the asked type.</summary>
    public partial class AssetBundle : Object
    {
        internal static readonly List<AssetBundle> s_Loaded = new List<AssetBundle>();
        readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();
        bool m_Unloaded;

        AssetBundle() { s_Loaded.Add(this); }

        internal static AssetBundle FromUrl(string url)
        {
            AssetBundle b = new AssetBundle();
            string n = url ?? "";
            int q = n.IndexOf('?'); if (q >= 0) n = n.Substring(0, q);
            b.name = Path.GetFileNameWithoutExtension(n);
            return b;
        }
        public static AssetBundle CreateFromFile(string path) { return File.Exists(path) ? FromUrl(path) : null; }
        public static AssetBundle LoadFromFile(string path) { return CreateFromFile(path); }
        public static AssetBundle LoadFromFile(string path, uint crc) { return CreateFromFile(path); }
        public static AssetBundle CreateFromMemoryImmediate(byte[] binary) { return binary == null ? null : FromUrl("memory"); }
        public static AssetBundle LoadFromMemory(byte[] binary) { return CreateFromMemoryImmediate(binary); }
        public static AssetBundleCreateRequest CreateFromMemory(byte[] binary) { AssetBundleCreateRequest r = new AssetBundleCreateRequest(); r.m_Bundle = CreateFromMemoryImmediate(binary); return r; }
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) { return CreateFromMemory(binary); }
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) { AssetBundleCreateRequest r = new AssetBundleCreateRequest(); r.m_Bundle = CreateFromFile(path); return r; }

        public Object mainAsset { get { return m_Unloaded ? null : LoadAsset(name, typeof(GameObject)); } }
        public bool isStreamedSceneAssetBundle { get { return false; } }
        /// <summary>
        /// Any name counts as present until the bundle is unloaded, unlike Unity, which checks the
        /// bundle's contents.
        /// </summary>
        public bool Contains(string name) { return !m_Unloaded; }
        /// <summary>
        /// The names given are the cache keys, type name and colon before the name
        /// (UnityEngine.GameObject:Door), and only for assets already asked for; Unity lists every
        /// asset path in the bundle.
        /// </summary>
        public string[] GetAllAssetNames() { return new List<string>(m_Assets.Keys).ToArray(); }

        public Object Load(string name) { return LoadAsset(name, typeof(Object)); }
        public Object Load(string name, Type type) { return LoadAsset(name, type); }
        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }
        public Object LoadAsset(string name, Type type)
        {
            if (m_Unloaded || name == null) return null;
            string key = type.FullName + ":" + name;
            Object o;
            if (m_Assets.TryGetValue(key, out o) && o) return o;
            // untyped, an asset is the one the bundle holds under that name, whatever its type
            if (type == typeof(Object))
                foreach (KeyValuePair<string, Object> held in m_Assets)
                    if (held.Key.EndsWith(":" + name) && held.Value) return held.Value;
            o = Resources.Placeholder(name, type);
            if (o != null) m_Assets[key] = o;
            return o;
        }
        public AssetBundleRequest LoadAssetAsync(string name) { return LoadAssetAsync(name, typeof(Object)); }
        public AssetBundleRequest LoadAssetAsync<T>(string name) { return LoadAssetAsync(name, typeof(T)); }
        public AssetBundleRequest LoadAssetAsync(string name, Type type) { AssetBundleRequest r = new AssetBundleRequest(); r.m_Asset = LoadAsset(name, type); return r; }
        public AssetBundleRequest LoadAsync(string name, Type type) { return LoadAssetAsync(name, type); }
        /// <summary>
        /// Only the assets already asked for are given, and the type overloads ignore the type;
        /// Unity loads every asset of the bundle, of that type.
        /// </summary>
        public Object[] LoadAllAssets() { return m_Unloaded ? new Object[0] : new List<Object>(m_Assets.Values).ToArray(); }
        public Object[] LoadAllAssets(Type type) { return LoadAllAssets(); }
        public Object[] LoadAll() { return LoadAllAssets(); }
        public Object[] LoadAll(Type type) { return LoadAllAssets(); }
        public void Unload(bool unloadAllLoadedObjects)
        {
            m_Unloaded = true;
            s_Loaded.Remove(this);
            if (unloadAllLoadedObjects) m_Assets.Clear();
        }
    }

    public sealed partial class Caching
    {
        public static bool ready { get { return true; } }
        public static bool enabled { get; set; } = true;
        public static long maximumAvailableDiskSpace { get; set; } = long.MaxValue;
        /// <summary>
        /// Nothing is cached here: spaceOccupied is 0, CleanCache does nothing and IsVersionCached
        /// is always false.
        /// </summary>
        public static long spaceOccupied { get { return 0; } }
        public static long spaceFree { get { return maximumAvailableDiskSpace; } }
        public static int expirationDelay { get; set; } = 150 * 24 * 3600;
        public static bool CleanCache() { return true; }
        public static bool IsVersionCached(string url, int version) { return false; }
    }
}
