using UnityEngine;

namespace ScrollGrid
{
	// The layout of a CustomGrid as set on its prefab.
	[System.Serializable]
	public class SerializeInfo
	{
		public Arrangement arrangement = Arrangement.Vertical;
		public float cellWidth = 200f;
		public float cellHeight = 100f;
		public int maxPerLine = 1;
		public GameObject rollingObjPrefab = null;
		public GameObject loadingUIPrefab = null;
	}
}
