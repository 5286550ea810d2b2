using System.Collections.Generic;
using UnityEngine;

namespace ScrollGrid
{
	// A scroll list that makes only the item objects that fit the panel (plus a few lines) and hands each one
	// the data index that scrolls into view ("SetGridData" with { idx, data }). Forms fill it with Init, then
	// InsertRange / RemoveRange, and move to an item with CenterOnTarget.
	public class CustomGrid : MonoBehaviour
	{
		public SerializeInfo _serializeInfo = new SerializeInfo();

		public DataManager _dataManager = null;
		public RollingObjManager _rollingObjManager = null;
		public StandardObjManager _standardObjManager = null;
		public Initializer _initializer = null;
		public Interface _interface = null;

		private ScrollViewLimitOverChecker _limitOverChecker = null;
		private MemoryCleaner _memoryCleaner = null;

		private UIPanel _panel = null;
		private Vector2 _prevClipOffset = Vector2.zero;
		private SCROLL_DIR _prevScrollDir = SCROLL_DIR.NOT;

		private void Awake()
		{
			MakeParts();
		}

		// true once a form has filled the grid with Init
		public bool Initialize { get { return _isInit; } }
		private bool _isInit = false;

		private void MakeParts()
		{
			if (_initializer != null)
				return;

			_dataManager = new DataManager(null);
			_standardObjManager = new StandardObjManager(this);
			_initializer = new Initializer(this);
			_interface = Interface.Create(this);
			_memoryCleaner = new MemoryCleaner();
		}

		public void Init(List<object> dataList = null, GameObject objPrefab = null)
		{
			MakeParts();

			if (dataList == null)
				dataList = new List<object>();

			_initializer.Init(dataList, objPrefab);
			_isInit = true;

			_panel = NGUITools.FindInParents<UIPanel>(gameObject);
			if (_panel != null)
				_prevClipOffset = _panel.clipOffset;
		}

		public void InsertRange(int index, List<object> dataList)
		{
			MakeParts();
			_dataManager.InsertRange(index, dataList);

			if (_rollingObjManager != null)
				_initializer.ResetAdd();
		}

		public void RemoveRange(int index, int count)
		{
			MakeParts();
			_dataManager.RemoveRange(index, count);

			if (_rollingObjManager != null)
				_initializer.ResetRemove();
		}

		// Scrolls to a data index the grid holds (an empty grid stays where it is).
		public void CenterOnTarget(int dataIdx, bool centerOn = false)
		{
			if (_rollingObjManager == null || dataIdx < 0 || dataIdx >= _dataManager._TotalDataCount)
				return;

			MovePanelSetter.MoveToTarget(this, dataIdx, centerOn);
		}

		public void Reposition()
		{
			if (_rollingObjManager != null)
				_rollingObjManager.Reposition(_serializeInfo);
		}

		public void SetLimitOverCallback(ScrollViewLimitOverChecker.FrontOverCallback frontOverCallback, ScrollViewLimitOverChecker.RearOverCallback rearOverCallback)
		{
			if (_limitOverChecker == null)
				_limitOverChecker = new ScrollViewLimitOverChecker(gameObject);

			_limitOverChecker.SetLimitOverCallback(frontOverCallback, rearOverCallback);
		}

		// Follows the panel's scrolling: objects that left the view take the data coming into it.
		private void Update()
		{
			if (_limitOverChecker != null)
				_limitOverChecker.Update();

			if (_rollingObjManager == null || _panel == null)
				return;

			Vector2 clipOffset = _panel.clipOffset;
			SCROLL_DIR scrollDir = SCROLL_DIR.NOT;

			if (_serializeInfo.arrangement == Arrangement.Vertical)
			{
				if (clipOffset.y < _prevClipOffset.y)
					scrollDir = SCROLL_DIR.UP;
				else if (clipOffset.y > _prevClipOffset.y)
					scrollDir = SCROLL_DIR.DOWN;
			}
			else
			{
				if (clipOffset.x > _prevClipOffset.x)
					scrollDir = SCROLL_DIR.LEFT;
				else if (clipOffset.x < _prevClipOffset.x)
					scrollDir = SCROLL_DIR.RIGHT;
			}

			_prevClipOffset = clipOffset;

			if (scrollDir != SCROLL_DIR.NOT)
			{
				_rollingObjManager.SortObjListByDirection(scrollDir);
				if (0 < _rollingObjManager.ObjDoRolling(_dataManager._TotalDataList, scrollDir, ref _serializeInfo))
					_rollingObjManager.Reposition(_serializeInfo);
			}

			_memoryCleaner.CleanPerform(scrollDir, _prevScrollDir);
			_prevScrollDir = scrollDir;
		}
	}
}
