/*
 * Describes one asset to load: its path, how to load it, and which post-process to run on it.
 * Setting FilePath turns the path into the bundle name on disk and records the lowercase file name
 * and directory that the Resources loaders use. Load and GetLoader both hand the request to
 * TsLoader.Create; only Load also runs the load.
 */
using System.IO;
using UnityEngine;

[System.Serializable]
public class TsLoadRequest
{
    /// <summary>
    /// Load type used whenever a constructor isn't given one, or is given None by the four-argument
    /// constructor.
    /// </summary>
    public static TsLoadRequest.LoadType GlobalType = LoadType.None;

    public PostProcessType objectType;
    public LoadType eLoadType;
    /// <summary>
    /// Free-form name that the post-process handlers match against, such as a sprite name, a sound
    /// trigger or a mesh name.
    /// </summary>
    public string extraString;

    [SerializeField]
    private string _filePath = string.Empty;
    [SerializeField]
    private string _fileName = string.Empty;
    [SerializeField]
    private string _fileDir = string.Empty;


    public enum LoadType
    {
        None = 0,
        Resources,
        CreateFromFile,
        AssetBundleLoad,
        WWWASync,
        FirAssetSecResource
    }

    public enum PostProcessType
    {
        NONE = 0,
        NGUI_SPRITE,
        NGUI_AUDIO,
        NGUI_FONT,
        NGUI_MATERIAL,
        NGUI_TEXTURE,
        TEXTURE,
        MATERIAL,
        AUDIO,
        MESH,
        OTHER_RESOURCE,
        COUNT
    }

    public TsLoadRequest()
    {
        eLoadType = TsLoadRequest.GlobalType;
    }

    public TsLoadRequest(TsLoadRequest.LoadType eType)
    {
        eLoadType = eType;
    }

    public TsLoadRequest(TsLoadRequest.LoadType eType, string filePath)
    {
        this.eLoadType = eType;
        this.FilePath = filePath;
    }

    public TsLoadRequest(string filePath, string exString, PostProcessType ObjType, LoadType loadType = LoadType.None)
    {
        this.FilePath = filePath;
        extraString = exString;
        objectType = ObjType;

        if(loadType == LoadType.None)
            loadType = TsLoadRequest.GlobalType;

        this.eLoadType = loadType;
    }

    /// <summary>
    /// Turns the path into its bundle name, e.g. UI/Atlas becomes UI/Atlas_mobile_and.assetbundle
    /// and ui/a.assetbundle becomes ui/a_mobile_and.assetbundle; the suffix test reads the
    /// lowercase file name.
    /// </summary>
    private void __AddExtension()
    {
        if (!_fileName.Contains("_mobile_and"))
            _filePath = _filePath.EndsWith(".assetbundle") ? _filePath.Substring(0, _filePath.Length - ".assetbundle".Length) + "_mobile_and.assetbundle" : _filePath + "_mobile_and";
        if (!_filePath.Contains(".assetbundle"))
            _filePath += ".assetbundle";
    }

    public string FilePath
    {
        get { return _filePath; }
        set 
        {
            string ext_fixed_path = value;
            // Paths given with the project's data folder in front are stored relative to it.
            if (ext_fixed_path.Contains(Application.dataPath)) ext_fixed_path = ext_fixed_path.Replace(Application.dataPath, string.Empty);
            _filePath = ext_fixed_path;

            // Taken before __AddExtension, so FileName stays the plain lowercase name while
            // FilePath and FileNameWithoutExtension carry the _mobile_and suffix.
            _fileName = Path.GetFileName(ext_fixed_path).ToLower();

            __AddExtension();

            _fileDir = Path.GetDirectoryName(ext_fixed_path);
        }
    }

    public string FileName { get { return _fileName; } }

    public string FileNameWithoutExtension { get { return Path.GetFileNameWithoutExtension(_filePath); } }

    public string FileDir { get { return _fileDir; } }

    public TsLoader Load()
    {
        TsLoader loader = TsLoader.Create(this);

        loader.Load();

        return loader;
    }

    public TsLoader GetLoader()
    {
        TsLoader loader = TsLoader.Create(this);
        return loader;
    }
}
