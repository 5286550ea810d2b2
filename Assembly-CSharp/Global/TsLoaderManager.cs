using System.Collections.Generic;

// Keeps the loaders and what they loaded, by file name, so that a second request for the same
// file gets what is already in memory.
public class TsLoaderManager
{
	static TsLoaderManager s_instance;

	Dictionary<string, TsLoader> _loaders = new Dictionary<string, TsLoader>();
	Dictionary<string, TsLoadObject> _loadObjects = new Dictionary<string, TsLoadObject>();

	// How the UI loads its objects (resources in the editor, asset bundles after the patch).
	public TsLoadRequest.LoadType ObjectLoadType = TsLoadRequest.LoadType.None;

	public static TsLoaderManager Instance
	{
		get
		{
			if (s_instance == null)
				s_instance = new TsLoaderManager();
			return s_instance;
		}
	}

	public static bool isNullInstance()
	{
		return s_instance == null;
	}

	public TsLoader FindLoader(TsLoadRequest request)
	{
		TsLoader loader;
		_loaders.TryGetValue(request.FileName, out loader);
		return loader;
	}

	public TsLoadObject FindLoadObject(TsLoadRequest request)
	{
		return FindLoadObject(request.FileName);
	}

	public TsLoadObject FindLoadObject(string fileName)
	{
		TsLoadObject loadObject;
		_loadObjects.TryGetValue(fileName, out loadObject);
		return loadObject;
	}

	public void NewLoadObject(TsLoader loader)
	{
		string name = loader.Request.FileName;
		_loaders[name] = loader;
		_loadObjects[name] = loader.LoadObject;
	}

	public void Unload(string fileName)
	{
		TsLoadObject loadObject;
		if (_loadObjects.TryGetValue(fileName, out loadObject))
		{
			if (loadObject.assetbundle != null)
				loadObject.assetbundle.Unload(false);
			_loadObjects.Remove(fileName);
		}
		_loaders.Remove(fileName);
	}
}
