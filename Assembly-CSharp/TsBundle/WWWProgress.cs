namespace TsBundle
{
	// The progress of one download request: how many of its items have ended (0..1).
	public class WWWProgress : IDonwloadProgress
	{
		int _nTotal;
		int _nDone;

		public WWWProgress(int nTotal)
		{
			_nTotal = nTotal;
		}

		public float progress { get { return _nTotal <= 0 ? 1f : (float)_nDone / _nTotal; } }

		public void IncProgress()
		{
			if (_nDone < _nTotal)
				++_nDone;
		}
	}
}
