/*
 * Loads one requested asset synchronously and keeps it in a TsLoadObject shared through
 * TsLoaderManager. Create returns the manager's existing loader for a request or builds a new one,
 * and Load first asks the manager for a cached object, choosing an ILoad strategy by the request's
 * LoadType only when nothing is cached. The strategies read from under
 * Application.persistentDataPath, either as asset bundles or from Resources, and store the main
 * asset in the object's Obj. OnLoadCompleted raises LoadCompleted once per load.
 */
using System.IO;
using UnityEngine;

public class TsLoader
{
    private static string EditorLoadPath;

    public static string localRoot
    {
        get{return Application.persistentDataPath;}
        set{EditorLoadPath = value;}
    }


    /// <summary>
    /// Strategy for filling a TsLoadObject; true means the load counts as done.
    /// </summary>
    public interface ILoad
    {
        bool Load(TsLoadObject data);
    }

    public class Load_WWWFileASync : ILoad
    {
        public bool Load(TsLoadObject data)
        {
            return false;
        }
    }

    /// <summary>
    /// Reads the whole bundle file into memory, builds the bundle from those bytes and keeps the
    /// bundle on the load object along with its main asset.
    /// </summary>
    public class Load_FromMemorySync : ILoad
    {
        public bool Load(TsLoadObject data)
        {
            string ebs_root = TsLoader.localRoot;
            // Backslashes in root and path become forward slashes before joining, e.g.
            // ui\a.assetbundle under root /data gives /data/ui/a.assetbundle.
            string ebs_load_path = string.Format("{0}/{1}", ebs_root.Replace("\\", "/"), data.filePath.Replace("\\", "/"));

            if (!File.Exists(ebs_load_path))
            {
                Debug.LogError(string.Format("어셋번들 파일이 존재하지 않습니다 FilePath : {0}", ebs_load_path));
                return false;
            }

            AssetBundle assetbundle = null;

            try
            {
                FileMode eMode = FileMode.Open;
                FileAccess eAccess = FileAccess.Read;
                FileShare eShareMode = FileShare.Read;

                using (var fileStream = new FileStream(ebs_load_path, eMode,eAccess,eShareMode))
                {
                    var _bytes = new byte[fileStream.Length];
                    fileStream.Read(_bytes, 0, (int)fileStream.Length);

                    assetbundle = AssetBundle.CreateFromMemoryImmediate(_bytes);
                    // The bundle stays loaded here, which RESTORE_MESHDATA relies on to read
                    // meshes from it later.
                    data.assetbundle = assetbundle;

                    data.Obj = assetbundle.mainAsset;
                }
            }
            catch
            {
                Debug.LogError(" AssetBundle Load Failed!!! FilePath : " + ebs_load_path);
            }

            return true;
        }
    }

    /// <summary>
    /// Loads from the bundle file when it exists under the root, and otherwise falls back to
    /// Resources using the request's directory and plain file name.
    /// </summary>
    public class Load_FromAssetOrResource : ILoad
    {
        public bool Load(TsLoadObject data)
        {
            string ebs_root = TsLoader.localRoot;
            string ebs_load_path = string.Format("{0}/{1}", ebs_root.Replace("\\", "/"), data.filePath.Replace("\\", "/"));

            if (!File.Exists(ebs_load_path))
            {
                Debug.Log(string.Format("{0} 파일이 존재하지 않습니다. Resource에서 로드하겠습니다.", ebs_load_path));
                string substr = Path.GetFileNameWithoutExtension(data.fileName);
                // Resources paths take no extension, so everything from the first dot on is
                // dropped, e.g. UI/icon.png becomes UI/icon.
                string path = string.Format("{0}/{1}", data.fileDir, data.fileName);
                var name = Resources.Load(path.Split('.')[0], typeof(Object));

                if (name == null)
                {
                    Debug.LogError(string.Format("리소스 파일이 없습니다---{0}",path));
                    return false;
                }

                Debug.Log(name.name + "   :   " + substr);

                string lowerName = name.name.ToLower();

                // Obj is set only when the loaded asset's lowercase name equals the plain file
                // name; otherwise true is still returned without Obj being set here, and
                // post-process verification then rejects the load.
                if (lowerName == substr)
                {
                    data.Obj = name;
                }

                return true;
            }

            AssetBundle assetbundle = null;

            try
            {
                FileMode eMode = FileMode.Open;
                FileAccess eAccess = FileAccess.Read;
                FileShare eShareMode = FileShare.Read;

                using (var fileStream = new FileStream(ebs_load_path, eMode, eAccess, eShareMode))
                {
                    var _bytes = new byte[fileStream.Length];
                    fileStream.Read(_bytes, 0, (int)fileStream.Length);

                    assetbundle = AssetBundle.CreateFromMemoryImmediate(_bytes);

                    data.Obj = assetbundle.mainAsset;

                    // Unload(false) releases the bundle but keeps the main asset already taken
                    // from it in Obj.
                    assetbundle.Unload(false);
                }
            }
            catch
            {
                Debug.LogError(" AssetBundle Load Failed!!! FilePath : " + ebs_load_path);
            }

            return true;
        }
    }

    /// <summary>
    /// Opens the bundle straight from file, takes its main asset, then releases the bundle and
    /// frees unused memory.
    /// </summary>
    public class Load_CreateFromFile : ILoad
    {
        public bool Load(TsLoadObject data)
        {
            string ebs_root = TsLoader.localRoot;
            string ebs_load_path = string.Format("{0}/{1}", ebs_root, data.filePath.Replace("\\", "/"));
            Debug.Log(ebs_load_path);

            if (!File.Exists(ebs_load_path))
            {
                Debug.LogError("어셋번들 파일이 존재하지 않습니다");
                return false;
            }

            data.assetbundle = AssetBundle.CreateFromFile(ebs_load_path);


            // Fails when the file can't be opened as a bundle, or below when the bundle has no
            // main asset.
            if (data.assetbundle == null)
            {
                Debug.Log("Assetbundle is null");
                return false;
            }

            data.Obj = data.assetbundle.mainAsset;


            if (data.assetbundle.mainAsset == null)
            {
                return false;
            }

            // The main asset survives this unload, but the field is cleared, so later code can't
            // read the bundle from this object.
            data.assetbundle.Unload(false);
            data.assetbundle = null;

            // Frees assets nothing references any more and forces a full garbage collection, so
            // every load of this type pays that cost.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();

            return true;
        }
    }

    /// <summary>
    /// Loads from Resources by directory and plain file name, matching the asset's lowercase name
    /// to the request's file name as in the fallback above.
    /// </summary>
    public class Load_Resources : ILoad
    {
        public bool Load(TsLoadObject data)
        {
            string substr = Path.GetFileNameWithoutExtension(data.fileName);
            string path = string.Format("{0}/{1}", data.fileDir, data.fileName);
            var name = Resources.Load(path.Split('.')[0], typeof(Object));

            if (name == null)
            {
                Debug.LogError(string.Format("리소스 파일이 없습니다---{0}", path));
                return false;
            }

            Debug.Log(name.name + "   :   " + substr);

            string lowerName = name.name.ToLower();

            if (lowerName == substr)
            {
                data.Obj = name;
            }
            
            return true;
        }
    }

    public delegate void LoadCompletedEventHandler(TsLoader loader);

    public event LoadCompletedEventHandler LoadCompleted;

    public TsLoadObject LoadObject;
    /// <summary>
    /// Chosen by __firstLoad and kept on the loader after the load.
    /// </summary>
    TsLoader.ILoad LoadMethod;

    /// <summary>
    /// Reuses the loader the manager already holds for this request and gives it the new Request
    /// object; only when none exists is a new loader built.
    /// </summary>
    public static TsLoader Create(TsLoadRequest request)
    {
        TsLoader loader = TsLoaderManager.Instance.FindLoader(request);

        if (loader == null)
        {
            loader = new TsLoader(request);
        }
        else
        {
            loader.Request = request;
        }

        return loader;
    }

    private TsLoader(TsLoadRequest request)
    {
        IsSync = true;
        IsCompleted = false;
        IsLoaded = false;
        Request = request;
    }

    public bool IsCompleted
    {
        get;
        set;
    }

    public bool IsLoaded
    {
        get;
        set;
    }

    public bool IsSync
    {
        get;
        set;
    }

    public TsLoadRequest Request
    {
        get;
        set;
    }

    /// <summary>
    /// Resets the flags, then reports success at once for an object the manager already holds, so a
    /// cached asset is neither reloaded nor registered again.
    /// </summary>
    public bool Load()
    {
        //기본값 세팅
        IsCompleted = false;
        IsLoaded = false;

        //메모리에 남아있나 찾기
        LoadObject = TsLoaderManager.Instance.FindLoadObject(Request);

        if (LoadObject == null)
        {
            IsLoaded = __firstLoad();
        }
        else//메모리에 있으면 리턴
        {
            IsLoaded = true;
        }

        return IsLoaded;
    }

    public bool DoPostProcess(GameObject target)
    {
        return TsLoadPostProcess.DoPostProcess(target, this);
    }

    /// <summary>
    /// Maps the load type to a strategy: Resources and None use Load_Resources, while
    /// CreateFromFile, AssetBundleLoad and FirAssetSecResource each have their own; WWWASync has no
    /// branch.
    /// </summary>
    public bool __firstLoad()
    {
        bool bRet = false;

        if (Request.eLoadType == TsLoadRequest.LoadType.Resources || Request.eLoadType == TsLoadRequest.LoadType.None)
        {
            LoadMethod = new Load_Resources();
            IsSync = true;
        }
        else if (Request.eLoadType == TsLoadRequest.LoadType.CreateFromFile)
        {
            LoadMethod = new Load_CreateFromFile();
            IsSync = true;
        }
        else if (Request.eLoadType == TsLoadRequest.LoadType.AssetBundleLoad)
        {
            LoadMethod = new Load_FromMemorySync();
            IsSync = true;
        }
        else if (Request.eLoadType == TsLoadRequest.LoadType.FirAssetSecResource)
        {
            LoadMethod = new Load_FromAssetOrResource();
            IsSync = true;
        }

        // Without a strategy the result stays false. The new object is registered with the manager
        // before the strategy runs, so it stays registered whatever the outcome.
        if (LoadMethod != null)
        {
            LoadObject = new TsLoadObject(this);
            TsLoaderManager.Instance.NewLoadObject(this);
            bRet = LoadMethod.Load(LoadObject);
        }

        return bRet;
    }

    /// <summary>
    /// Fires LoadCompleted at most once per load; Load resets IsCompleted so the next load can fire
    /// it again.
    /// </summary>
    public void OnLoadCompleted()
    {
        if (IsCompleted == false)
        {
            if (LoadCompleted != null)
                LoadCompleted(this);
            IsCompleted = true;
        }
    }
}
