/*
 * Keeps a fixed pool of `RollingObject` entries, each a GameObject plus the data index `_idx` it
 * now shows, and reuses them while the grid scrolls. Data reaches an object only through
 * `RollingObjDataSetting`, which sets `_idx` and sends the item. `ObjDoRolling` gives objects that
 * left the clip area the index after the current last one (up/left) or before the current first
 * one (down/right). `Reposition` then places every active object from its `_idx`. First and last
 * indices are always recomputed by scanning active objects, so binding, rolling and `Reposition`
 * must run in that order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace ScrollGrid
{
	public class RollingObjManager
	{
		private CustomGrid _owner;

		/// <summary>
		/// Receivers get an `object[]` of {int index, object item}. Objects with no such method are
		/// skipped because of `DontRequireReceiver`.
		/// </summary>
		private string _dataSettingFunctionName = string.Empty;

		/// <summary>
		/// Pool order matters to `ObjDoRolling`: each reassignment shifts the current first or last
		/// index that the next object is compared with.
		/// </summary>
		public List< RollingObject > _rollingObjList;
		private UIPanel _panel;

        public RollingObjManager(CustomGrid owner)
        {
            _owner = owner;
            // Looked up once, so all later clip and bounds calculations use this panel.
            _panel = NGUITools.FindInParents< UIPanel >( _owner.gameObject );
			_dataSettingFunctionName = "SetGridData";
        }

        public void Init(List< RollingObject > rollingObjList, ref List< object > dataList)
        {
            _rollingObjList = rollingObjList;
            BegginningIdxSetting( dataList, 0 );
        }

        /// <summary>
        /// Called when a scroll starts. Ascending order for up/left makes the loop meet the lowest
        /// indices first, which are the ones leaving the leading edge, so they take successive last
        /// indices in order. Descending order does the same for down/right.
        /// </summary>
        public void SortObjListByDirection( SCROLL_DIR currentScrollDir )
        {
			if( _rollingObjList == null)
				return;

			if( _rollingObjList.Count == 0 )
				return;

			if( currentScrollDir == SCROLL_DIR.UP || currentScrollDir == SCROLL_DIR.LEFT )
				AscendingSort();
			else if( currentScrollDir == SCROLL_DIR.DOWN || currentScrollDir == SCROLL_DIR.RIGHT )
				DescendingSort();
        }

        /// <summary>
        /// Returns how many objects were rebound. An empty list returns 0 and touches nothing.
        /// </summary>
        public int ObjDoRolling(List< object > dataList, SCROLL_DIR currentScrollDir, ref SerializeInfo scrollInfo)
        {
            if( dataList.Count <= 0 )
                return 0;

			int rollingObjCount = 0;	// ( つ ≧▽≦ )つ＜Statistics of ListGridObject rolling⊂( ≧▽≦ ⊂)

			if( scrollInfo.arrangement == Arrangement.Vertical )
			{
				for( int i = 0; i < _rollingObjList.Count; ++i )
				{
					RollingObject rollingObj = _rollingObjList[ i ];

					if( rollingObj._obj.activeSelf == false )
						continue;

					if( currentScrollDir == SCROLL_DIR.UP ) //Scroll Up
					{
						// A vertical up scroll recycles an object once it sits at least one cell
						// above the clip offset. With `clipOffset.y` −500 and `cellHeight` 100, y
						// −350 gives 150 and is recycled, while y −450 gives 50 and is kept.
						if ( ( rollingObj._obj.transform.localPosition.y - _panel.clipOffset.y ) < scrollInfo.cellHeight ) //화면 상단 넘어가는 조건
							continue;

						if( ( dataList.Count - 1 ) <= GetCurrentLastDataIdx() ) //화면 하단으로 넘어가면 더이상 갱신할 데이터가 없으므로 체크
							continue;

						// Each rebinding raises the last index, so qualifying objects receive 21,
						// 22, … in turn after a last index of 20.
						int lastDataIdx = GetCurrentLastDataIdx() + 1;
						RollingObjDataSetting( rollingObj, ref dataList, lastDataIdx );

						++rollingObjCount;
					}
					else if( currentScrollDir == SCROLL_DIR.DOWN ) //Scroll Down
					{
						// Recycled when the object is below the clip offset minus the clip height.
						// With offset −500 and height 600 the threshold is −1100, so an object at
						// −1150 is recycled.
						if( _panel.clipOffset.y - _panel.baseClipRegion.w <= rollingObj._obj.transform.localPosition.y ) //화면 하단 넘어가는 조건
							continue;

						if( GetCurrentStartDataIdx() == 0 ) //화면 상단 넘어가면 더이상 갱신할 데이터가 없으므로 체크
							continue;

						int startDataIdx = GetCurrentStartDataIdx() - 1;
						RollingObjDataSetting( rollingObj, ref dataList, startDataIdx );

						++rollingObjCount;
					}
				}
			}
			else if( scrollInfo.arrangement == Arrangement.Horizontal )
			{
				for( int i = 0; i < _rollingObjList.Count; ++i )
				{
					RollingObject rollingObj = _rollingObjList[ i ];

					if( rollingObj._obj.activeSelf == false )
						continue;

					if( currentScrollDir == SCROLL_DIR.RIGHT ) //Scroll Down
					{
						// A right scroll recycles objects beyond the clip's right edge,
						// `clipOffset.x + z`, and moves them before the current first index.
						if( rollingObj._obj.transform.localPosition.x <= _panel.clipOffset.x + _panel.baseClipRegion.z ) //화면 하단 넘어가는 조건
							continue;

						if( GetCurrentStartDataIdx() == 0 ) //화면 상단 넘어가면 더이상 갱신할 데이터가 없으므로 체크
							continue;

						int startDataIdx = GetCurrentStartDataIdx() - 1;
						RollingObjDataSetting( rollingObj, ref dataList, startDataIdx );

						++rollingObjCount;
					}
					else if( currentScrollDir == SCROLL_DIR.LEFT ) //Scroll Up
					{

						// A left scroll recycles objects more than one `cellWidth` to the left of
						// `clipOffset.x`.
						if( ( _panel.clipOffset.x - rollingObj._obj.transform.localPosition.x <= scrollInfo.cellWidth  ) ) //화면 상단 넘어가는 조건
							continue;

						if( ( dataList.Count - 1 ) <= GetCurrentLastDataIdx() ) //화면 하단으로 넘어가면 더이상 갱신할 데이터가 없으므로 체크
							continue;

						int lastDataIdx = GetCurrentLastDataIdx() + 1;
						RollingObjDataSetting( rollingObj, ref dataList, lastDataIdx );

						++rollingObjCount;
					}
				}
			}

            return rollingObjCount;
        }

        /// <summary>
        /// Row-major layout from `_idx`. With `maxPerLine` 3, `cellWidth` 100, `cellHeight` 120 and
        /// idx 7, a vertical grid gives x = 100 and y = start.y − 240. A horizontal grid gives x =
        /// start.x + 200 and y = −120. z is kept, and inactive or null objects are left where they
        /// are.
        /// </summary>
        public void Reposition(SerializeInfo scrollInfo)
        {
            if( _rollingObjList == null)
                return;

            for( int i = 0; i < _rollingObjList.Count; ++i )
            {
                RollingObject rollingObj = _rollingObjList[ i ];
                GameObject rollingObjGameObj = rollingObj._obj;

                if( rollingObjGameObj == null )
                    continue;

                if( rollingObjGameObj.activeSelf == false )
                    continue;

                Vector3 startPosition = _owner._standardObjManager.GetStartPosition();

                Vector3 repositionPositionData = ( scrollInfo.arrangement == Arrangement.Horizontal ?
                    new Vector3( startPosition.x + scrollInfo.cellWidth * (rollingObj._idx / scrollInfo.maxPerLine), -scrollInfo.cellHeight * (rollingObj._idx % scrollInfo.maxPerLine), rollingObjGameObj.transform.localPosition.z )
                    :
                    new Vector3( scrollInfo.cellWidth * (rollingObj._idx % scrollInfo.maxPerLine), startPosition.y - scrollInfo.cellHeight * (rollingObj._idx / scrollInfo.maxPerLine), rollingObjGameObj.transform.localPosition.z ));

                rollingObjGameObj.transform.localPosition = repositionPositionData;
            }
        }

		/// <summary>
		/// Pool entry i is activated and bound to `startDataIdx + i` until the pool or the data
		/// runs out. With a pool of 10, 25 items and start 20, entries 0–4 get 20–24 and entries
		/// 5–9 are untouched.
		/// </summary>
		public void BegginningIdxSetting(List< object > dataList, int startDataIdx)
		{
			if( dataList == null || dataList.Count == 0 )
				return;

			if( _rollingObjList == null)
				return;

			for( int dataIdx = 0 ; dataIdx < dataList.Count ; ++dataIdx )
			{
				if( _rollingObjList.Count <= dataIdx )
					break;

				int InfinitieScrollDataIdx = startDataIdx + dataIdx;
				if( dataList.Count <= InfinitieScrollDataIdx )
					break;

				_rollingObjList[ dataIdx ]._obj.SetActive(true);
				RollingObjDataSetting( _rollingObjList[ dataIdx ], ref dataList, InfinitieScrollDataIdx );
			}
		}

		/// <summary>
		/// Active objects get 0, 1, 2… in pool order and inactive ones are skipped. Once the count
		/// passes the list size, `RollingObjDataSetting` returns early and those objects keep their
		/// old `_idx`.
		/// </summary>
		public void RefreshIdxSetting( List< object > dataList )
		{
			if( dataList == null || dataList.Count == 0 )
				return;

			if( _rollingObjList == null)
				return;

			int infinitieScrollDataIdx = 0;

			for( int objIdx = 0 ; objIdx < _rollingObjList.Count ; ++objIdx )
			{
				if( _rollingObjList.Count <= objIdx )
					break;

				if( _rollingObjList[ objIdx ]._obj.activeSelf == false )
					continue;

				RollingObjDataSetting( _rollingObjList[ objIdx ], ref dataList, infinitieScrollDataIdx++ );
			}
		}

		/// <summary>
		/// Smallest non-negative `_idx` among active objects, seeded with the total count; that
		/// seed is returned if every active index is negative.
		/// </summary>
		public int GetCurrentStartDataIdx()
		{
			if( _rollingObjList == null )
				return RollingObject.DEFAULT_IDX;

			// 리스트 오브젝트가 하나도 활성화 되어 있지 않은경우는 0을 넘겨준다.
			if( ActiveRollingObjCount() <= 0 )
				return 0;

			int currentStartDataIdx = _owner._dataManager._TotalDataCount;

			for( int i = 0; i < _rollingObjList.Count; ++i )
			{
				RollingObject rollingObj = _rollingObjList[ i ];

				if( rollingObj._obj.activeSelf == false )
					continue;

				if( rollingObj._idx < 0 )
					continue;

				if( currentStartDataIdx < rollingObj._idx )
					continue;

				currentStartDataIdx = rollingObj._idx;
			}
			return currentStartDataIdx;
		}

		/// <summary>
		/// Returns the largest index among active objects that pass the horizontal bounds test, or
		/// 0 when none pass.
		/// </summary>
		public int GetCurrentStartDataIdxInScrollView( bool isLeft )
		{
			if( _rollingObjList == null )
				return RollingObject.DEFAULT_IDX;

			// 리스트 오브젝트가 하나도 활성화 되어 있지 않은경우는 0을 넘겨준다.
			if( ActiveRollingObjCount() <= 0 )
				return 0;

			int currentStartDataIdx = 0;
			int tempStartDataIdx = _owner._dataManager._TotalDataCount;

			for( int i = 0; i < _rollingObjList.Count; ++i )
			{
				RollingObject rollingObj = _rollingObjList[ i ];

				if( rollingObj._obj.activeSelf == false )
					continue;

				if( rollingObj._idx < 0 )
					continue;

				if( tempStartDataIdx < rollingObj._idx )
					continue;
				

				Bounds objectBounds = NGUIMath.CalculateRelativeWidgetBounds( _panel.cachedTransform, rollingObj._obj.transform );
				Vector3 constraintOffset = _panel.CalculateConstrainOffset( objectBounds.min, objectBounds.max );

				// With `extents.x` 50, an `offset.x` of −30 passes (50 > 30), −80 fails, and any
				// positive offset passes.
				if( objectBounds.extents.x > -constraintOffset.x )
				{
					if( currentStartDataIdx == 0 )
						currentStartDataIdx = rollingObj._idx;

					if( currentStartDataIdx < rollingObj._idx )
						currentStartDataIdx = rollingObj._idx;
				}
			}

			return currentStartDataIdx;
		}

		/// <summary>
		/// Same scan on the y axis, but keeps the smallest passing index; the flag makes the first
		/// passing object seed it.
		/// </summary>
		public int GetCurrentStartDataIdxInScrollView_HeightLength( bool isTop )
		{
			bool isStartIdxFound = false;
			if( _rollingObjList == null )
				return RollingObject.DEFAULT_IDX;

			// 리스트 오브젝트가 하나도 활성화 되어 있지 않은경우는 0을 넘겨준다.
			if( ActiveRollingObjCount() <= 0 )
				return 0;

			int currentStartDataIdx = 0;
			int tempStartDataIdx = _owner._dataManager._TotalDataCount;

			for( int i = 0; i < _rollingObjList.Count; ++i )
			{
				RollingObject rollingObj = _rollingObjList[ i ];

				if( rollingObj._obj.activeSelf == false )
					continue;

				if( rollingObj._idx < 0 )
					continue;

				if( tempStartDataIdx < rollingObj._idx )
					continue;


				Bounds objectBounds = NGUIMath.CalculateRelativeWidgetBounds( _panel.cachedTransform, rollingObj._obj.transform );
				Vector3 constraintOffset = _panel.CalculateConstrainOffset( objectBounds.min, objectBounds.max );

				if( objectBounds.extents.y > -constraintOffset.y )
				{
					if( isStartIdxFound == false )
					{
						currentStartDataIdx = rollingObj._idx;
						isStartIdxFound = true;
					}

					if( currentStartDataIdx > rollingObj._idx )
						currentStartDataIdx = rollingObj._idx;
				}
			}

			return currentStartDataIdx;
		}

		/// <summary>
		/// Clears every non-null entry, inactive ones included, so no stale index affects start or
		/// last lookups.
		/// </summary>
		public void IdxInit()
		{
			if( _rollingObjList == null )
				return;

			for( int i = 0; i < _rollingObjList.Count; ++i )
			{
				RollingObject rollingObj = _rollingObjList[ i ];

				if( rollingObj._obj == null )
					continue;

				// Active false 라고 해서 데이터 idx 초기화 하지 않는다.
				rollingObj._idx = RollingObject.DEFAULT_IDX;
			}
		}

		public int ActiveRollingObjCount()
		{
			if( _rollingObjList == null )
				return 0;

			int activeCount = 0;
			for( int i = 0; i < _rollingObjList.Count; ++i )
			{
				RollingObject rollingObj = _rollingObjList[ i ];

				if( rollingObj._obj == null )
					continue;

				if( rollingObj._obj.activeSelf == false )
					continue;

				++activeCount;
			}

			return activeCount;
		}

		public void ActiveFalseDataIdxExceedObj()
		{
			if( _rollingObjList == null )
				return;

			for( int i = 0; i < _rollingObjList.Count; ++i )
			{
				RollingObject rollingObj = _rollingObjList[ i ];

				if( rollingObj._obj == null )
					continue;

				if( rollingObj._obj.activeSelf == false )
					continue;

				if( rollingObj._idx < 0 )
					rollingObj._obj.SetActive( false );
			}
		}

		/// <summary>
		/// True when the object bound to the last data index needs no constrain offset, that is, it
		/// lies fully inside the clip. False when the list is empty or no object holds that index.
		/// </summary>
		public bool LastDataIsShown()
		{
			RollingObject lastDataObj = GetLastDataObj();

			if( lastDataObj == null )
				return false;

			Bounds objectBounds = NGUIMath.CalculateRelativeWidgetBounds( _panel.cachedTransform, lastDataObj._obj.transform );
			Vector3 constraintOffset = _panel.CalculateConstrainOffset( objectBounds.min, objectBounds.max );
			
			return ( 0f < constraintOffset.sqrMagnitude == true ? false : true );
		}

		/// <summary>
		/// Uses the same x-axis extent test as the scroll-view scan, applied to the object holding
		/// the last index.
		/// </summary>
		public bool LastDataIsHarfShown()
		{
			RollingObject lastDataObj = GetLastDataObj();

			if( lastDataObj == null )
				return false;

			Bounds objectBounds = NGUIMath.CalculateRelativeWidgetBounds( _panel.cachedTransform, lastDataObj._obj.transform );
			Vector3 constraintOffset = _panel.CalculateConstrainOffset( objectBounds.min, objectBounds.max );

			if( objectBounds.extents.x > -constraintOffset.x )
				return true;

			return false;
		}

		public bool FirstDataIsHarfShown()
		{
			RollingObject firstDataObj = GetFirstDataObj();

			if( firstDataObj == null )
				return false;

			if( firstDataObj._idx > 0 )
				return false;

			Bounds objectBounds = NGUIMath.CalculateRelativeWidgetBounds( _panel.cachedTransform, firstDataObj._obj.transform );
			Vector3 constraintOffset = _panel.CalculateConstrainOffset( objectBounds.min, objectBounds.max );

			if( objectBounds.extents.x > constraintOffset.x )
				return true;

			return false;
		}

		/// <summary>
		/// An index at or past the list size leaves the object and its `_idx` unchanged.
		/// </summary>
		private void RollingObjDataSetting( RollingObject rollingObj, ref List< object > dataList, int idx )
		{
			if( rollingObj == null )
				return;

			if( dataList == null || dataList.Count <= idx )
				return;

			object[] objs = { idx, dataList[idx] };
			rollingObj._idx = idx; //갱신되는 데이터의 idx 이다.

			rollingObj._obj.SendMessage( _dataSettingFunctionName, objs, SendMessageOptions.DontRequireReceiver );
		}

		/// <summary>
		/// Largest `_idx` among active objects, seeded with `DEFAULT_IDX`, which is returned when
		/// no object is active.
		/// </summary>
		private int GetCurrentLastDataIdx()
		{
			if( _rollingObjList == null )
				return RollingObject.DEFAULT_IDX;

			int currentLastDataIdx = RollingObject.DEFAULT_IDX;

			for( int i = 0; i < _rollingObjList.Count; ++i )
			{
				RollingObject rollingObj = _rollingObjList[ i ];

				if( rollingObj._obj.activeSelf == false )
					continue;

				if( rollingObj._idx < currentLastDataIdx )
					continue;

				currentLastDataIdx = rollingObj._idx;
			}

			return currentLastDataIdx;
		}

		/// <summary>
		/// w 방향 스크롤 시작시만 호출해야 유리하므로 한번만 호출
		/// </summary>
		private void AscendingSort()
		{
			if( _rollingObjList == null)
				return;

			// `List.Sort` is not stable, so objects with equal `_idx` may change places.
			_rollingObjList.Sort( delegate( RollingObject first, RollingObject second ) {

				return first._idx.CompareTo( second._idx );
			});
		}

		/// <summary>
		/// y 방향 스크롤 시작시에만 호출해야 유리하므로 한번만 호출
		/// </summary>
		private void DescendingSort()
		{
			if( _rollingObjList == null)
				return;

			_rollingObjList.Sort( delegate( RollingObject first, RollingObject second ) {

				return second._idx.CompareTo( first._idx );
			});
		}

		/// <summary>
		/// Searches active and inactive objects alike and returns the first whose `_idx` equals
		/// count − 1.
		/// </summary>
		private RollingObject GetLastDataObj()
		{
			int dataEndIdx = _owner._dataManager._TotalDataCount - 1;
			if( dataEndIdx < 0 )
				return null;

			for( int i = 0; i < _rollingObjList.Count; ++i )
			{
				RollingObject rollingObj = _rollingObjList[ i ];

				if( rollingObj._idx != dataEndIdx )
					continue;

				return rollingObj;
			}

			return null;
		}

		private RollingObject GetFirstDataObj()
		{
			int dataEndIdx = 0;

			for( int i = 0; i < _rollingObjList.Count; ++i )
			{
				RollingObject rollingObj = _rollingObjList[ i ];

				if( rollingObj._idx != dataEndIdx )
					continue;

				return rollingObj;
			}

			return null;
		}

        public void DebugLogDeprecated() 
        {
            Debug.Log( "Data Start Idx : " + GetCurrentStartDataIdx() );
            Debug.Log( "Data Last Idx : " + GetCurrentLastDataIdx() );
        }

	}
}
