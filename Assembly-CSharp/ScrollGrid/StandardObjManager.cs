/*
 * Holds one empty child object of the grid and caches its local position as the start point the
 * cells are laid out from. Create makes that object once, and RefreshStandardObj re-reads its
 * position.
 */
using UnityEngine;

namespace ScrollGrid
{
	// The grid's standard object: the first cell's place, from which the rolling objects are laid out.
	public class StandardObjManager
	{
		private CustomGrid _owner;
		private GameObject _standardObj = null;
		private Vector3 _startPosition = Vector3.zero;

		public StandardObjManager(CustomGrid owner)
		{
			_owner = owner;
		}

		public void Create()
		{
			if (_standardObj != null)
				return;
			_standardObj = new GameObject("StandardObj");
			_standardObj.transform.parent = _owner.transform;
			_standardObj.transform.localPosition = Vector3.zero;
			_standardObj.transform.localScale = Vector3.one;
			RefreshStandardObj();
		}

		public void RefreshStandardObj()
		{
			if (_standardObj != null)
				_startPosition = _standardObj.transform.localPosition;
		}

		/// <summary>
		/// Gives the cached value; after the object moves, call RefreshStandardObj or this keeps
		/// returning the old place.
		/// </summary>
		public Vector3 GetStartPosition()
		{
			return _startPosition;
		}

		public void SetActiveStandardObj(bool bActive)
		{
			if (_standardObj != null)
				_standardObj.SetActive(bActive);
		}
	}
}
