using UnityEngine;

namespace ScrollGrid
{
	// One item object of a CustomGrid, reused for whichever data index (_idx) scrolls into view.
	public class RollingObject
	{
		public const int DEFAULT_IDX = -1;

		public GameObject _obj;
		public int _idx;

		public RollingObject(GameObject obj, int idx)
		{
			_obj = obj;
			_idx = idx;
		}
	}
}
