using System.Collections.Generic;

namespace TsBundle
{
	// Where the bundles come from: the root path of each protocol (the local patch folder for
	// FILE, the patch server for HTTP) and how they are loaded.
	public static class Option
	{
		// The stack of bundles that a stage owns and unloads when it is left, and the stack of
		// those kept across stages.
		public const string defaultStackName = "default";
		public const string IndependentFromStageStackName = "independent";

		public static bool localWWW;
		public static bool usePatchDir;
		public static bool loadFromCacheOrDownload;

		static Dictionary<Protocol, string> s_rootPaths = new Dictionary<Protocol, string>();

		public static void SetLoadFromCacheOrDownload(bool use)
		{
			loadFromCacheOrDownload = use;
		}

		public static void SetProtocolRootPath(Protocol protocol, string rootPath)
		{
			if (rootPath == null)
				rootPath = string.Empty;
			rootPath = rootPath.Replace('\\', '/');
			if (rootPath.Length > 0 && !rootPath.EndsWith("/"))
				rootPath += "/";
			s_rootPaths[protocol] = rootPath;
		}

		// The root path with its protocol ("file:///...", "http://...").
		public static string GetProtocolRootPath(Protocol protocol = Protocol.HTTP)
		{
			string root = GetRootPathWithoutProtocol(protocol);
			if (protocol == Protocol.FILE && !root.StartsWith("file://"))
				return "file://" + root;
			return root;
		}

		public static string GetRootPathWithoutProtocol(Protocol protocol = Protocol.FILE)
		{
			string root;
			if (!s_rootPaths.TryGetValue(protocol, out root))
				return string.Empty;
			if (root.StartsWith("file://"))
				root = root.Substring("file://".Length);
			return root;
		}
	}
}
