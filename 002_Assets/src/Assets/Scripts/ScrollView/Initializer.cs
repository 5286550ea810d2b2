/*
 * Builds and later rebuilds the recycling grid that belongs to a CustomGrid. All state lives on
 * the owner: `_dataManager`, `_rollingObjManager`, `_serializeInfo` and `_standardObjManager`.
 * `Init` runs once in a fixed order: it creates the data manager, stores the prefab, creates the
 * standard objects, spawns the object pool, binds indices from 0, positions the objects and then
 * aligns the grid to the panel edge. `RefreshData` rebinds the active objects in place. `ResetAdd`
 * and `ResetRemove` run after the data list changes. Each picks a start index, binds, repositions,
 * runs one rolling pass in the direction that matches the change and repositions again.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ScrollGrid
{
	public class Initializer
	{
		private CustomGrid _owner;
		/// <summary>
		/// Set on the first `Init` call, so any later `Init` returns at once even with a new list
		/// or prefab; changes after that go through `RefreshData`, `ResetAdd` or `ResetRemove`.
		/// </summary>
		private bool _initialized = false;

		public bool _Initialized
		{
			get { return _initialized; }
			// The setter discards its value, so outside code can only read the flag.
			private set {}
		}

		public Initializer(CustomGrid owner) 
		{
			_owner = owner;
		}

		public void Init( List<object> dataList, GameObject objPrefab )
		{
			if( _initialized == true)
				return;

			_initialized = true;

			// Created before the pool because the rolling manager's start-index queries read
			// `_owner._dataManager._TotalDataCount`.
			_owner._dataManager = new DataManager( dataList );

			// `RollingObjCreator` reads the prefab from `_serializeInfo`; with a null prefab it
			// logs an error and yields entries whose `_obj` is null.
			_owner._serializeInfo.rollingObjPrefab = objPrefab;
			if( _owner._standardObjManager != null)
				_owner._standardObjManager.Create();

			// Pool size is the number of cells that fit in the panel clip plus four spare lines of
			// `maxPerLine` objects.
			List<RollingObject> rollingObjList = RollingObjCreator.Create( _owner, _owner._serializeInfo );

			_owner._rollingObjManager = new RollingObjManager( _owner );
			_owner._rollingObjManager.Init( rollingObjList, ref dataList );

			// `Reposition` places only active objects, which here are the ones `Init` just bound
			// from index 0.
			_owner._rollingObjManager.Reposition( _owner._serializeInfo );

			GridAdjustFirstPosition();
		}

		public void RefreshData()
		{
			// Active objects get indices 0, 1, 2… in pool order, and `Reposition` then lays them
			// out from those new indices.
			_owner._rollingObjManager.RefreshIdxSetting( _owner._dataManager._TotalDataList );
			_owner._rollingObjManager.Reposition( _owner._serializeInfo );
		}

		public void ResetAdd()
		{
			_owner._standardObjManager.RefreshStandardObj();

			// Keeps the lowest index now shown, so the view does not jump back to the top when
			// items are appended.
			int startIdx = _owner._rollingObjManager.GetCurrentStartDataIdx();

			_owner._rollingObjManager.BegginningIdxSetting( _owner._dataManager._TotalDataList, startIdx );
			_owner._rollingObjManager.Reposition( _owner._serializeInfo );

			// `ADD_DATA` rolls up or left: objects already past the leading edge are moved to the
			// indices after the current last one, and the second `Reposition` places them there.
			RealignmentRollingObj( RESET_SORT.ADD_DATA );
			_owner._rollingObjManager.Reposition( _owner._serializeInfo );

			GridAdjustFirstPosition();
		}

		public void ResetRemove()
		{
			_owner._standardObjManager.RefreshStandardObj();

			// Chosen before `IdxInit`, because `GetCurrentStartDataIdx` reads the indices that
			// `IdxInit` wipes.
			int startIdx = CalculateStartIdx();

			_owner._rollingObjManager.IdxInit(); // idx 에 데이터가 남아있으면 숫자가 엉기는 문제가 생김. 강제차단

			_owner._rollingObjManager.BegginningIdxSetting( _owner._dataManager._TotalDataList, startIdx );
			_owner._rollingObjManager.Reposition( _owner._serializeInfo );

			RealignmentRollingObj( RESET_SORT.REMOVE_dATA );
			_owner._rollingObjManager.Reposition( _owner._serializeInfo );

			// Hides active objects whose `_idx` is negative, so cells left with no data after the
			// removal stay hidden.
			_owner._rollingObjManager.ActiveFalseDataIdxExceedObj();

			// When the panel now lies beyond a scroll end, it springs back toward the line of
			// `startIdx`.
			if( ExeedLimit() )
				MovePanelSetter.MoveToTarget( _owner, startIdx, false );

			GridAdjustFirstPosition();
		}

        /// <summary>
        /// Puts the first cell's centre half a cell inside the leading edge of the view. For
        /// example, a view 600 high with `cellHeight` 100 gives y = 300 − 50 = 250. The method does
        /// nothing when no parent `UIPanel` exists.
        /// </summary>
        private void GridAdjustFirstPosition()
        {
            UIPanel panel = _owner.GetComponentInParent<UIPanel>();
			if( null == panel )
				return;

			// Grid Panel Viewer Size
			if( Arrangement.Vertical == _owner._serializeInfo.arrangement )
			{
				_owner.transform.localPosition = new Vector3( _owner.transform.localPosition.x, (panel.GetViewSize().y / 2f) - (_owner._serializeInfo.cellHeight / 2f), _owner.transform.localPosition.z );
			}
			else if( Arrangement.Horizontal == _owner._serializeInfo.arrangement )
			{
				_owner.transform.localPosition = new Vector3( -(panel.GetViewSize().x / 2f) + (_owner._serializeInfo.cellWidth / 2f), _owner.transform.localPosition.y, _owner.transform.localPosition.z );
			}
        }

        private void RealignmentRollingObj( RESET_SORT resetSort )
		{
			SerializeInfo scrollInfo = _owner._serializeInfo;

			SCROLL_DIR scrollDir = SCROLL_DIR.NOT;

			if( RESET_SORT.ADD_DATA == resetSort )
			{
				scrollDir = ( Arrangement.Horizontal == scrollInfo.arrangement ? SCROLL_DIR.LEFT : SCROLL_DIR.UP );
			}
			else if( RESET_SORT.REMOVE_dATA == resetSort )
			{
				scrollDir = ( Arrangement.Horizontal == scrollInfo.arrangement ? SCROLL_DIR.RIGHT : SCROLL_DIR.DOWN );
			}

			_owner._rollingObjManager.ObjDoRolling( _owner._dataManager._TotalDataList, scrollDir, ref scrollInfo );
		}

		/// <summary>
		/// Counts the cells that fill the clip region. For example, clip height 550 with
		/// `cellHeight` 100 gives ceil(5.5) = 6 lines, and with `maxPerLine` 3 that is 18 objects.
		/// </summary>
		private int FullObjectCountInPanel()
		{
			UIPanel panel = NGUITools.FindInParents< UIPanel >( _owner.gameObject );

			int horizontalOrVerticalCount = ( ( _owner._serializeInfo.arrangement == Arrangement.Vertical ) ?
				( int )Mathf.Ceil( panel.baseClipRegion.w / _owner._serializeInfo.cellHeight )
			    :
				( int )Mathf.Ceil( panel.baseClipRegion.z / _owner._serializeInfo.cellWidth ));

			return horizontalOrVerticalCount * _owner._serializeInfo.maxPerLine;
		}

		/// <summary>
		/// True when `LimitPosition` would move the panel's current position, which means the panel
		/// has scrolled past an end.
		/// </summary>
		private bool ExeedLimit() 
		{
			UIPanel panel = _owner.transform.GetComponentInParent<UIPanel>();
			Vector3 position = MovePanelSetter.LimitPosition( _owner._serializeInfo.arrangement, _owner, panel.transform.localPosition );

			return ( position.Equals( panel.transform.localPosition ) ? false : true ); 
		}

		/// <summary>
		/// Applies three adjustments in order, and each can override the one before. With 50 items
		/// and 18 cells fitting: a start of 40 gives 50 ≤ 58, so it becomes 50 − 1 − 18 = 31, which
		/// is kept because 31 ≥ 18. A start of 10 fails the second test and is then set to 0
		/// because 10 &lt; 18.
		/// </summary>
		private int CalculateStartIdx() 
		{   
			int currentStartIdx = _owner._rollingObjManager.GetCurrentStartDataIdx();

            // 예외처리
            // 스크롤이 하단 한계 수치를 넘을 경우 오브젝트가 제자리 찾지 못함.
            // 배치 계산을 다시 해서 오브젝트가 제자리 찾도록 한다.
            if (ExeedLimit())
                currentStartIdx = Mathf.Max( 0, (_owner._dataManager._TotalDataCount - 1 - _owner._rollingObjManager.ActiveRollingObjCount()) );

			// 예외처리 
			// 스크롤이 끝까지 내려가있지만 제거 되고나서 오브젝트가 앞쪽으로 당겨지는 효과가 없음
			// 당김 효과를 재수행 한다.
			if( _owner._dataManager._TotalDataCount <= currentStartIdx + FullObjectCountInPanel() )
				currentStartIdx = Mathf.Max( 0, (_owner._dataManager._TotalDataCount - 1 - FullObjectCountInPanel()) );

            // 예외처리
            // 시작 idx 에 음수가 나올수 있다. 방지
            // 제거 될때 위쪽으로(처음으로) 딸려 올라와야 하는데 오브젝트들 위쪽에 공백이 생김
            if (currentStartIdx < FullObjectCountInPanel())
                currentStartIdx = 0;

			return currentStartIdx;
		}
	}
}
