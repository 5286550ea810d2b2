using UnityEngine;
using System.Collections.Generic;

namespace ScrollGrid
{
	/// <summary>
	/// Creates the pool of reusable objects that display the grid's data.
	/// </summary>
	public class RollingObjCreator 
	{
		private CustomGrid _owner;
		private SerializeInfo _scrollInfo;

		private RollingObjCreator( CustomGrid owner, SerializeInfo scrollInfo )
		{
			_owner = owner;
			_scrollInfo = scrollInfo;
		}

		public static List<RollingObject> Create( CustomGrid owner, SerializeInfo scrollInfo )
		{
			RollingObjCreator rollingObjCreator = new RollingObjCreator( owner, scrollInfo );
			return rollingObjCreator.CreateRollingObjList();
		}

		private List<RollingObject> CreateRollingObjList()
		{
			int createRollingObjCount = CalculateCreateRollingObjCount();

			List< RollingObject > rollingObjList = new List< RollingObject >();

			for( int i = 0; i < createRollingObjCount; ++i )
				rollingObjList.Add( CreateRollingObject() );

			return rollingObjList;
		}

		/// <summary>
		/// CluculateCreateRollingObjCount Obj 의 총 개수를 구한다.
		/// 화면에 보여지는 obj의 개수 + 4줄 예비용 새로 생성되는 obj 의 총 개수
		/// 화면에 보여지는 obj 의 개수는  맨 상단 하단으로 한줄씩 올리는 겸 더 뷰포트 밖에 남는 좌우 영역 + 윗줄 + 아랫줄 이렇게 1줄의 영역을 더 고려하여 만든다.
		/// </summary>
		private int CalculateCreateRollingObjCount()
		{
			// Adds four spare lines to what fits in the panel. For example, 12 visible cells at 3
			// per line give 12 + 12 = 24 objects.
			int totalPresubscriberCount = _scrollInfo.maxPerLine * 4; //좌 * 4줄 대비해서
			return FullObjectCountInPanel() + totalPresubscriberCount;
		}

		private RollingObject CreateRollingObject()
		{
			if( _scrollInfo.rollingObjPrefab == null )
			{
				Debug.LogError( " ListGrid Rolling Obj Is NULL " );
				// Even without a prefab an entry is returned, so the list length still equals the
				// computed count.
				return new RollingObject( null, RollingObject.DEFAULT_IDX );
			}

			GameObject createRollingObj = NGUITools.AddChild( _owner.gameObject, _scrollInfo.rollingObjPrefab );

			createRollingObj.transform.localScale = Vector3.one;

			createRollingObj.name = _scrollInfo.rollingObjPrefab.name;

			//스크롤 시작시 오브젝트가 비정상인 위치에 순간적으로 표시되는 오류를 막기위해 최초 생성시는 일단 꺼줌
			createRollingObj.SetActive( false );

			return new RollingObject( createRollingObj, RollingObject.DEFAULT_IDX );
		}

		/// <summary>
		/// Cells that fit in the clip region, with partial lines rounded up, times maxPerLine.
		/// Needs a parent UIPanel and non-zero cell sizes.
		/// </summary>
		private int FullObjectCountInPanel()
		{
			UIPanel panel = NGUITools.FindInParents< UIPanel >( _owner.gameObject );

			int horizontalOrVerticalCount = (_scrollInfo.arrangement == Arrangement.Vertical ?
				(int)Mathf.Ceil( panel.baseClipRegion.w / _scrollInfo.cellHeight )
				: 
				(int)Mathf.Ceil( panel.baseClipRegion.z / _scrollInfo.cellWidth ));

			return horizontalOrVerticalCount * _owner._serializeInfo.maxPerLine;
		}
	}
}
