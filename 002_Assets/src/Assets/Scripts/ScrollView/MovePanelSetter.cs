/*
 * Computes and clamps scroll positions for the grid's parent panel. `MoveToTarget` turns a data
 * index into a line and then into a panel position, using the grid start position and the panel's
 * original offset. It clamps that position with `LimitPosition` and springs the panel there.
 * `Initializer` also calls `LimitPosition` on its own to test whether the panel is past an end.
 */
using UnityEngine;

namespace ScrollGrid
{
	public class MovePanelSetter
	{
		public MovePanelSetter() {}

		public static void MoveToTarget( CustomGrid customGrid, int dataIdx, bool centerOn = false )
		{
			UIPanel panel = customGrid.GetComponentInParent< UIPanel >();
			if( null == panel )
				return;

			Vector3 targetPosition = Vector3.zero;

			Vector3 startPosition = customGrid._standardObjManager.GetStartPosition();

			int lineIdx = ( int )Mathf.Ceil( ( float )( dataIdx / customGrid._serializeInfo.maxPerLine ) );

			if( customGrid._serializeInfo.arrangement == Arrangement.Vertical )
			{
				// With `centerOn`, the offset moves the target line toward the middle of the view,
				// for example −300 + 50 = −250 for a view 600 high and cells 100 high. Otherwise
				// the line sits at the leading edge.
				float alignment = ( -( panel.GetViewSize().y / 2f ) + customGrid._serializeInfo.cellHeight / 2f );
				if( centerOn == false )
					alignment = 0f;

				targetPosition = new Vector3( 0f
					, ( lineIdx * customGrid._serializeInfo.cellHeight ) + alignment - startPosition.y
					, 0f );
			}
			else if( customGrid._serializeInfo.arrangement == Arrangement.Horizontal )
			{
				float alignment = (   panel.GetViewSize().x / 2f - customGrid._serializeInfo.cellWidth / 2f );
				if( centerOn == false )
					alignment = 0f;

				targetPosition = new Vector3( -( lineIdx * customGrid._serializeInfo.cellWidth ) + alignment - startPosition.x
					, 0f
					, 0f );
			}

			targetPosition += PanelOriginalPosition( customGrid );

			targetPosition = LimitPosition( customGrid._serializeInfo.arrangement, customGrid, targetPosition );

			// 13 is the spring strength handed to `SpringPanel`.
			SpringPanel.Begin( panel.gameObject, targetPosition, 13f );
		}

		/// <summary>
		/// Clamps a target between the scroll start and the far end of all lines. In a vertical
		/// grid with `cellHeight` 100, 25 items at 3 per line gives ceil(8.33) = 9 lines. With
		/// start y 0 and view height 600 the top limit is 900 − 600 = 300, so y is kept within
		/// 0..300.
		/// </summary>
		public static Vector3 LimitPosition( Arrangement arrangement, CustomGrid customGrid, Vector3 target )
		{
			Vector3 panelOriginalPos = PanelOriginalPosition( customGrid );

			Vector3 startPosition = customGrid._standardObjManager.GetStartPosition() - panelOriginalPos;

			Vector2 viewSize = customGrid.GetComponentInParent<UIPanel>().GetViewSize();

			Vector3 limitPosition = new Vector3( target.x, target.y, target.z );

			int lineCount = (int)Mathf.Ceil( (float)customGrid._dataManager._TotalDataCount / (float)customGrid._serializeInfo.maxPerLine );

			if( arrangement == Arrangement.Vertical )
			{
				float limitTopPosition = ( ( customGrid._serializeInfo.cellHeight * lineCount ) - startPosition.y ) - viewSize.y;

				if( limitPosition.y <= -startPosition.y )
					limitPosition.y = -startPosition.y;
				else if( limitTopPosition < limitPosition.y )
					limitPosition.y = limitTopPosition;
			}
			else if( arrangement == Arrangement.Horizontal )
			{
				float limitRightPosition = -( ( customGrid._serializeInfo.cellWidth * lineCount ) + startPosition.x - viewSize.x );

				if( -startPosition.x <= limitPosition.x )
					limitPosition.x = -startPosition.x;
				else if( limitPosition.x < limitRightPosition )
					limitPosition.x = limitRightPosition;
			}

			return limitPosition;
		}

		/// <summary>
		/// The original position is the sum of the panel's local position and its clip offset;
		/// `LimitPosition` subtracts it from the grid start position.
		/// </summary>
		private static Vector3 PanelOriginalPosition( CustomGrid customGrid )
		{
			// 초기 위치를 구한다.
			UIPanel panel = customGrid.GetComponentInParent< UIPanel >();
			Vector3 originalPos = ( Vector3 )panel.clipOffset;

			return panel.transform.localPosition + originalPos;
		}
	}
}
