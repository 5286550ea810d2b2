/*
 * Fires a front or rear callback when a drag on the parent `UIScrollViewEx` ends with the content
 * pulled past a limit. The constructor subscribes `LimitOverCheckProcess` to `onDragFinished`.
 * `Update` must run each frame so the pressed state seen last frame is available when the drag
 * ends, and the check continues only if that state was true. The panel's constrain offset decides
 * both whether a limit was crossed and on which side.
 */
using UnityEngine;

namespace ScrollGrid
{
    public class ScrollViewLimitOverChecker
    {
        public delegate void FrontOverCallback();
        public delegate void RearOverCallback();

        private enum OVER_DIR { NOT = 0, FRONT, REAR }


        private UIScrollViewEx _scrollViewEx = null;
        private UIPanel _panel = null;

        private FrontOverCallback _frontOverCallback = null;
        private RearOverCallback _rearOverCallback = null;

        /// <summary>
        /// Holds the pressed state from the previous `Update`, read when the drag finishes.
        /// </summary>
        private bool _prevTouchPress = false;

        public ScrollViewLimitOverChecker(GameObject owner)
        {
            _scrollViewEx = owner.GetComponentInParent< UIScrollViewEx >();
            if( _scrollViewEx == null )
                Debug.LogError( "UIScrollViewEx Component 가 없습니다. Component 를 확인하여 주세요." );

            if( _scrollViewEx != null )
                _scrollViewEx.onDragFinished += LimitOverCheckProcess;

            _panel = owner.GetComponentInParent< UIPanel >();
        }

        public void Update() 
        {
            if( _scrollViewEx != null )
                _prevTouchPress = _scrollViewEx._Pressed;
        }

        public void SetLimitOverCallback( FrontOverCallback frontOverCallback, RearOverCallback rearOverCallback )
        {
            _frontOverCallback = frontOverCallback;
            _rearOverCallback = rearOverCallback;
        }

        public void LimitOverCheckProcess()
        {
            if( _prevTouchPress == false )
                return;

            Vector3 constraintOffset = CalculateConstrainOffset();

            if( IsScrollViewLimitOver( constraintOffset ) == false )
                return;

            OVER_DIR overDir = CalculateLimitOverDir( constraintOffset );

            CallLimitOverCallback( overDir );
        }

        private bool IsScrollViewLimitOver( Vector3 constraintOffset )
        {
			// The squared length must be at least 0.01, so offsets shorter than 0.1 are ignored;
			// for example, (0, 0.05) gives 0.0025 and does not count.
			return ( 0.01f <= constraintOffset.sqrMagnitude );
        }

        private Vector3 CalculateConstrainOffset()
        {
            if( _panel == null || _scrollViewEx == null )
                return Vector3.zero;

            Bounds objectBounds = _scrollViewEx.bounds;
            Vector3 constraintOffset = _panel.CalculateConstrainOffset( objectBounds.min, objectBounds.max );
            
            // Axes the view cannot move along are zeroed, so they never count as over the limit.
            if( _scrollViewEx.canMoveHorizontally == false )
                constraintOffset.x = 0f;

            if( _scrollViewEx.canMoveVertically == false )
                constraintOffset.y = 0f;

            return constraintOffset;
        }

        private OVER_DIR CalculateLimitOverDir(Vector3 constraintOffset)
        {
            // Horizontal: positive x means rear and negative x means front. Vertical is the
            // reverse: positive y means front. Any other movement type gives `NOT`, and no
            // callback fires.
            if( _scrollViewEx.movement == UIScrollView.Movement.Horizontal )
            {
                if( 0 < constraintOffset.x )
                    return OVER_DIR.REAR;
                else if( constraintOffset.x < 0 )
                    return OVER_DIR.FRONT;
            }
            else if( _scrollViewEx.movement == UIScrollView.Movement.Vertical )
            {
                if( 0 < constraintOffset.y )
                    return OVER_DIR.FRONT;
                else if( constraintOffset.y < 0 )
                    return OVER_DIR.REAR;
            }

            return OVER_DIR.NOT;
        }

        private void CallLimitOverCallback(OVER_DIR overDir)
        {
            // A callback that was never set is skipped without error.
            if( overDir == OVER_DIR.FRONT && _frontOverCallback != null )
                _frontOverCallback();
            else if( overDir == OVER_DIR.REAR && _rearOverCallback != null )
                _rearOverCallback();
        }
    }
}
