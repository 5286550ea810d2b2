using UnityEngine;

// What a TsLoader loaded for a request: the object (and the bundle it came from), kept by the
// loader manager under the request's file name while behaviours refer to it.
public class TsLoadObject
{
	public string filePath;
	public string fileName;
	public string fileDir;
	public string extraString;

	public AssetBundle assetbundle;
	public Object Obj;

	int _refCount;

	public TsLoadObject(TsLoader loader)
	{
		TsLoadRequest request = loader.Request;
		filePath = request.FilePath;
		fileName = request.FileName;
		fileDir = request.FileDir;
		extraString = request.extraString;
	}

	public int RefCount { get { return _refCount; } }

	public void Increment()
	{
		++_refCount;
	}

	// The last behaviour that used it is gone: the manager forgets it.
	public void Decrement()
	{
		if (_refCount > 0)
			--_refCount;
		if (_refCount == 0 && !TsLoaderManager.isNullInstance())
			TsLoaderManager.Instance.Unload(fileName);
	}
}
