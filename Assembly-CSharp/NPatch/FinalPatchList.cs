using System.Collections.Generic;

namespace NPatch
{
	// The final patch list of the patch server. The start skips loading it when the client
	// checks its version from the first patch list instead.
	public class FinalPatchList
	{
		static FinalPatchList s_instance = new FinalPatchList();

		// One file of the list: its version, and whether it is kept in the client's own cache.
		public class PatchFileInfo
		{
			public int Version;
			public bool bUseCustomCache;
		}

		bool _bSkipLoad;
		Dictionary<string, PatchFileInfo> _dicFiles = new Dictionary<string, PatchFileInfo>();

		// The files of the list by their path.
		public Dictionary<string, PatchFileInfo> FilesList { get { return _dicFiles; } }

		public static FinalPatchList Instance { get { return s_instance; } }

		public bool IsSkipLoad { get { return _bSkipLoad; } }

		public void SetSkipLoad()
		{
			_bSkipLoad = true;
		}
	}
}
