/*
 * Keeps a disk cache of downloaded asset bundles under a local root, plus an index that maps each
 * sub-path to a version and size. One of the initializers strips a URL prefix to get the root and
 * creates the in-memory index, and one of them also loads the index from cachelist.txt.
 * GetCacheSaveCallback hands a download layer a callback bound to a fresh CacheItem. On success
 * that callback writes the bytes, puts the item in the index and rewrites the index file.
 * IsVersionCached answers lookups against the shared static index, with a lazy check that the file
 * exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Collections;
using UnityEngine;

namespace RPU.Private
{
    /// <summary>
    /// CustomCaching Mono.
    /// </summary>
    internal class TeldetecCache
    {
        internal class CacheItem
        {
            /// <summary>
            /// Memoizes a positive on-disk check; once true it is no longer rechecked, while false
            /// is rechecked on every lookup.
            /// </summary>
            public bool isExistLocalFile = false;

            public string keySubPath { get; set; }
            public float version { get; set; }
            public long fileSize { get; set; }

            /// <summary>
            /// The enumerator holds no yield return, so the whole save runs during the first
            /// MoveNext. An error or null bytes ends it with nothing written and the index file
            /// left as it was.
            /// </summary>
            internal IEnumerator CallbackSaveAssetBundle(UnityEngine.WWW www, bool error)
            {
                var wwwBytes = www.bytes;

                if (error || wwwBytes == null)
                {
                    if (www.bytes == null)
                    {
                        UnityEngine.Debug.LogError(string.Format("RPU: TeldetecCache www.bytes is null! {0}", www.url));
                    }
                    yield break;
                }

                
                // The sub-path is appended to the root and doubled slashes are collapsed; an
                // example is "/data/cache/" plus "/x/a.bundle" giving "/data/cache/x/a.bundle".
                var fullPath = string.Format("{0}{1}", localRoot_, keySubPath);
                fullPath = fullPath.Replace("//", "/");

                // A key that resolves outside the root, such as "../a.bundle", is dropped from the
                // index and nothing is written.
                if (!IsUnderLocalRoot_(fullPath))
                {
                    UnityEngine.Debug.LogError(string.Format("RPU: TeldetecCache Fail! path is outside of local root. (Path=\"{0}\")", keySubPath));
                    RemoveCacheItem_(keySubPath);
                    yield break;
                }

                try
                {
                    #region !!! FOLDER CREATE !!!
                    // Every path segment but the last, which is the file name, becomes a prefix
                    // directory. "/d/c/x/a.bundle" yields "/", "/d/", "/d/c/" and "/d/c/x/", and
                    // each is created if missing.
                    var pathParts = fullPath.Split('/');
                    var strBuilder = new StringBuilder();
                    for (int i = 0; i < (pathParts.Length - 1); i++)
                    {
                        strBuilder.AppendFormat("{0}{1}", pathParts[i], '/');

                        var currentPath = strBuilder.ToString();
                        if (!Directory.Exists(currentPath))
	                    {
                            Directory.CreateDirectory(currentPath);
	                    }
                    }
                    #endregion


                    // Reset so the next IsVersionCached_ call checks the disk again instead of
                    // trusting an earlier result.
                    isExistLocalFile = false;
                    if (File.Exists(fullPath))
                    {
                        File.Delete(fullPath);
                    }

                    using (var stream = File.Create(fullPath))
                    using (var bWriter = new BinaryWriter(stream, Encoding.UTF8))
                    {
                        bWriter.Write(wwwBytes, 0, wwwBytes.Length);
                        // The counter is raised by the downloaded byte count before the size check
                        // below.
                        spaceOccupied += wwwBytes.Length;

                        // 캐싱을 해서 파일을 저장하는 도중에 크기가 다른경우가 발생하여
                        // 문제 해결 및 무결성을 위해 캐시리스트에 넣지 않음.
                        if (fileSize != wwwBytes.Length)
                        {
                            UnityEngine.Debug.LogError(string.Format("RPU: TeldetecCahche Not Match File={0} InfoSize={1} DownSize={2}", keySubPath, fileSize, wwwBytes.Length));
                            if (cacheList_.ContainsKey(keySubPath))
                            {
                                cacheList_.Remove(keySubPath);
                            }
                            try
                            {
                                if (File.Exists(fullPath))
                                {
                                    File.Delete(fullPath);
                                }
                            }
                            catch (Exception ex)
                            {
                                UnityEngine.Debug.LogWarning(string.Format("RPU: TeldetecCache Fail! delete file. (Path=\"{1}\") : {0}", ex, fullPath));
                            }
                        }
                        else if (!cacheList_.ContainsKey(keySubPath))
                        {
                            // A matching key that is already present is replaced, so this freshly
                            // sized item becomes the entry.
                            cacheList_.Add(keySubPath, this);
                        }
                        else
                        {
                            cacheList_.Remove(keySubPath);
                            cacheList_.Add(keySubPath, this);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any I/O failure drops the key from the index; the index file below is still
                    // rewritten, so the removal persists.
                    RemoveCacheItem_(keySubPath);
                    UnityEngine.Debug.LogError(string.Format("RPU: TeldetecCache Fail! file save. (Path=\"{1}\") : {0}", ex, www.url));
                }
                

                SaveCacheList();
            }
        }


        /// <summary>
        /// Grows with each written download and with each size read from the index file; nothing
        /// here decreases it.
        /// </summary>
        public static long spaceOccupied { get; private set; }

        private static string localRoot_ = string.Empty;
        private static Dictionary<string, CacheItem> cacheList_ = null;

        //////////////////////////////////////////////////////////////////////////
        // Processing

        internal static void InitiailzeCustumCaching(string localRoot)
        {
            if (Application.platform == RuntimePlatform.WindowsEditor ||
                Application.platform == RuntimePlatform.WindowsPlayer ||
                Application.platform == RuntimePlatform.WindowsWebPlayer)
            {
                // Windows platforms cut 8 leading characters and all others cut 7, so the argument
                // must be at least that long.
                localRoot_ = localRoot.Substring(8);    // file:///
            }
            else
            {
                localRoot_ = localRoot.Substring(7);
            }

            cacheList_ = new Dictionary<string, CacheItem>();
            _ReadCacheList();
        }

        public static void InitiailzeCustumCaching_WithOutReadCachelist(string localRoot)
        {
            if (Application.platform == RuntimePlatform.WindowsEditor ||
                Application.platform == RuntimePlatform.WindowsPlayer ||
                Application.platform == RuntimePlatform.WindowsWebPlayer)
            {
                localRoot_ = localRoot.Substring(8);
            }
            else
            {
                localRoot_ = localRoot.Substring(7);
            }

            // The index starts empty, and cachelist.txt stays on disk until the next SaveCacheList
            // overwrites it.
            cacheList_ = new Dictionary<string, CacheItem>();					// Cache 리스트만 지움.
        }



        public static void Clear_CacheList()
        {
            if (cacheList_ != null)
	        {
                cacheList_.Clear();				//리스트만 지워준다.
                // Setting it to null means one of the initializers must run again before any add,
                // lookup, read or save.
                cacheList_ = null;
            }
        }

        /// <summary>
        /// An existing entry's version is only raised, never lowered. Version 3 stays 3 when 2 is
        /// added and becomes 5 when 5 is added; a new entry gets a file size of zero.
        /// </summary>
        internal static void AddCacheList(string url, int nVersion)
        {
            CacheItem item = null;
            cacheList_.TryGetValue(url, out item);

            if (item == null)
            {
                item = new CacheItem { keySubPath = url, version = nVersion };
                cacheList_.Add(item.keySubPath, item);
            }
            else
            {
                if (item.version < nVersion)
                {
                    item.version = nVersion;
                }
            }
        }


        /// <summary>
        /// For an existing key only the version may change; the size given here is kept only when
        /// the entry is new.
        /// </summary>
        internal static void AddCacheListIncludeFileSize(string url, int nVersion, long fFilesize)
        {
            CacheItem item = null;
            cacheList_.TryGetValue(url, out item);

            if (item == null)
            {
                item = new CacheItem { keySubPath = url, version = nVersion, fileSize = fFilesize };
                cacheList_.Add(item.keySubPath, item);
            }
            else
            {
                if (item.version < nVersion)
                {
                    item.version = nVersion;
                }
            }
        }

        


        /// <summary>
        /// Each record is a length-prefixed string, a float version and a 64-bit size, read until
        /// PeekChar reports end of stream. Keys are lower-cased as they are read, and a read or
        /// duplicate-key error keeps the records loaded so far.
        /// </summary>
        public static void ReadCacheList()
        {
            var cacheListPath = string.Format("{0}cachelist.txt", localRoot_);
            // The index must already exist, which InitiailzeCustumCaching makes sure of before it
            // reads.
            cacheList_.Clear();

            if (File.Exists(cacheListPath))
            {
                try
                {
                    using (var stream = File.Open(cacheListPath, FileMode.Open))
                    using (var bReader = new BinaryReader(stream, Encoding.UTF8))
                    {
                        while (bReader.PeekChar() != -1)
                        {
                            var item = new CacheItem { keySubPath = bReader.ReadString().ToLower(), version = bReader.ReadSingle(), fileSize = bReader.ReadInt64() };
                            spaceOccupied += item.fileSize;
                            cacheList_.Add(item.keySubPath, item);
                        }
                    }
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.LogError(ex);
                }

                UnityEngine.Debug.Log(string.Format("CustomCaching. Read ({0}) cache item list from {1}.", cacheList_.Count, cacheListPath));
            }
        }

        internal static void _ReadCacheList()
        {
            ReadCacheList();
        }

        internal static void SaveCacheList()
        {
            // The whole index file is rewritten from the current entries in the same record layout
            // that ReadCacheList expects; a failure is only logged.
            var cacheListPath = string.Format("{0}cachelist.txt", localRoot_);
            cacheListPath = cacheListPath.Replace("//", "/");

            try
            {
                using (var stream = File.Create(cacheListPath))
                using (var bWriter = new BinaryWriter(stream, Encoding.UTF8))
                {
                    foreach (var item in cacheList_.Values)
                    {
                        bWriter.Write(item.keySubPath);
                        bWriter.Write(item.version);
                        bWriter.Write(item.fileSize);
                    }
                }
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogWarning(ex);
            }

            UnityEngine.Debug.Log(string.Format("CustomCaching. Save cache item list. ({0})", cacheList_.Count));
        }

        //////////////////////////////////////////////////////////////////////////
        // Query Processing

        internal static bool IsVersionCached(string keySubPath, float version)
        {
            // An empty root only produces a warning, and the lookup still goes ahead.
            if (string.IsNullOrEmpty(localRoot_))
            {
                UnityEngine.Debug.LogWarning("RPU: TeldetecCache local root is not initialized.");
            }

            string localPath;
            CacheItem cItem;
            return IsVersionCached_(keySubPath, version, out cItem, out localPath);
        }

        /// <summary>
        /// The in-memory index is cleared only when the directory exists; no file or directory is
        /// removed here.
        /// </summary>
        internal static void DeleteCacheFolder(string strRootPath)
        {
            if (Directory.Exists(strRootPath))
            {
                cacheList_.Clear();
            }
        }

        internal static bool IsVersionCached_(string keySubPath, float version, out CacheItem cItem, out string localPath)
        {
            cItem = GetCacheItem_(keySubPath);
            // A hit needs an entry whose version is at least the requested one. A cached 4
            // satisfies a request for 4 but not for 5.
            if (cItem == null || cItem.version < version)
            {
                localPath = null;
                return false;
            }

            localPath = string.Format("{0}{1}", localRoot_, cItem.keySubPath);

            if (!cItem.isExistLocalFile)
            {
                cItem.isExistLocalFile = IsExistLocalFile_(localPath);
            }

            // Even when the version matches, the result is false if the file is no longer on disk.
            return cItem.isExistLocalFile;
        }

        private static CacheItem GetCacheItem_(string keySubPath)
        {
            CacheItem item = null;
            cacheList_.TryGetValue(keySubPath, out item);
            return item;
        }

        private static void RemoveCacheItem_(string keySubPath)
        {
            if (cacheList_.ContainsKey(keySubPath))
            {
                cacheList_.Remove(keySubPath);
            }
        }

        private static bool IsUnderLocalRoot_(string path)
        {
            try
            {
                var root = Path.GetFullPath(string.IsNullOrEmpty(localRoot_) ? "." : localRoot_);
                // A trailing separator is forced so that a sibling such as "/data/cache2" does not
                // pass as lying under "/data/cache". Paths are fully resolved first, so ".."
                // segments are accounted for.
                root = root.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                var full = Path.GetFullPath(path);
                return full.StartsWith(root, StringComparison.Ordinal);
            }
            catch (Exception)
            {
                // A path that cannot be resolved counts as outside the root.
                return false;
            }
        }

        private static bool IsExistLocalFile_(string path)
        {
            var isFileExist = File.Exists(path);

            if (!isFileExist)
            {
                UnityEngine.Debug.Log(string.Format("CustomCaching. File not found. (path=\"{0}\")", path));
                return false;
            }

            return true;
        }

        //////////////////////////////////////////////////////////////////////////

        internal static WWWDownloadCallback GetCacheSaveCallback(string keySubPath, float version, long fileSize)
        {
            // Each call builds a new CacheItem, which is not in the index yet, and returns its
            // save method as the callback; the item enters the index only after a successful,
            // size-matched write.
            return new CacheItem { keySubPath = keySubPath, version = version, fileSize = fileSize }.CallbackSaveAssetBundle;
        }

    }
}
