namespace NPatch
{
	// The final patch list of the patch server. The start skips loading it when the client
	// checks its version from the first patch list instead.
	public class FinalPatchList
	{
		static FinalPatchList s_instance = new FinalPatchList();

		bool _bSkipLoad;

		public static FinalPatchList Instance { get { return s_instance; } }

		public bool IsSkipLoad { get { return _bSkipLoad; } }

		public void SetSkipLoad()
		{
			_bSkipLoad = true;
		}
	}
}
