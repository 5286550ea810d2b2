// The cache of downloaded bundles: a URL under the patch server's root is cached when its file
// is in the local cache folder.
public static class TsCaching
{
	public static bool useCustomCacheOnly;

	static string s_webPath = string.Empty;
	static string s_localPath = string.Empty;

	public static void InitiailzeCustomCaching(string webPath, string localPath)
	{
		s_webPath = webPath ?? string.Empty;
		s_localPath = localPath ?? string.Empty;
	}

	public static bool IsVersionCached(string url, int version, bool useCustomCache)
	{
		if (!useCustomCache && !useCustomCacheOnly)
			return false;
		string relative = url.StartsWith(s_webPath) ? url.Substring(s_webPath.Length) : url;
		return System.IO.File.Exists(System.IO.Path.Combine(s_localPath, relative));
	}

	// The cache is the folder itself: nothing is kept besides the files.
	public static void SaveCacheList()
	{
	}
}
