/*
 * Tweens the object to the raised position while an input has focus, then hands over to
 * KEYBARD_VISIBLE_POSITION from the tween's finish callback. If focus drops before the tween ends,
 * Update disables the tween and starts the return move. Exit clears the finish listeners so this
 * state's callback is not left attached after it leaves.
 */
using UnityEngine;

namespace FSM.UI_MOVE_INTERACT_KEYBOARD {
	public class MoveFromOriginalToKeyboard : FSMBase<STATE> {

		private UIMovementInteractKeyboard _owner;

		private MoveFromOriginalToKeyboard(UIMovementInteractKeyboard owner, FSMPlayer<STATE> fsmPlayer) : base(fsmPlayer) {
			_owner = owner;
		}

		public static MoveFromOriginalToKeyboard Create(UIMovementInteractKeyboard owner, FSMPlayer<STATE> fsmPlayer) {
			MoveFromOriginalToKeyboard rt = new MoveFromOriginalToKeyboard(owner, fsmPlayer);

			if (rt == null) {
				Debug.LogError("moveFromOriginalToKeyboard Is null");
				return null;
			}

			return rt;

		}

		public override void Enter() {
			Debug.Log("MoveFromOriginalToKeyboard");
			StartMoveAnimation();
		}

		public override void Update() {
			if (_owner.EditTextIsFocused() == true) {
				return;
			}

			// Edit가 변경되면 Tween Position 툴 요소 종료.
			_owner._tweenPosition.enabled = false;
			_fsmPlayer.ChangeState(STATE.MOVE_FROM_KEYBOARD_TO_ORIGINAL);
		}

		public override void Exit() {
			if (_owner._tweenPosition !=null) {
				_owner._tweenPosition.onFinished.Clear();
			}
		}




		public void CallbackTweenPositionAniEnd() {
			_fsmPlayer.ChangeState(STATE.KEYBARD_VISIBLE_POSITION);
		}


		private void StartMoveAnimation() {
			if (_owner._tweenPosition == null) {
				_owner._tweenPosition = _owner.gameObject.AddComponent<TweenPosition>();
			}


			TweenPosition tweenPisition = _owner._tweenPosition;
			tweenPisition.worldSpace = true;
			tweenPisition.method = UITweener.Method.EaseInOut;
			tweenPisition.from = _owner.transform.position;
			tweenPisition.to = GetTweenMoveTargetPos();
			tweenPisition.delay = 0;
			tweenPisition.duration = _owner._movdDurationTime;
			tweenPisition.style = UITweener.Style.Once;

			if (tweenPisition.enabled == false) {
				tweenPisition.enabled = true;
			}

			tweenPisition.ResetToBeginning();
			tweenPisition.onFinished.Clear();
			tweenPisition.onFinished.Add(new EventDelegate(CallbackTweenPositionAniEnd));
		}

		/// <summary>
		/// Keeps the saved x but takes y from _addYPos_AsFrom_Center as an absolute world value; z
		/// becomes 0 through the two-argument Vector3 constructor. For example, a saved (3, -2, 5)
		/// with 0.2 gives the target (3, 0.2, 0).
		/// </summary>
		private Vector3 GetTweenMoveTargetPos(){
			return new Vector3(
				_owner._originalPosition.x,
				_owner._addYPos_AsFrom_Center
			);
		}

		private float Limit_AddYPos_Range(float originalValue) {
			float rt = originalValue;
			if (rt < 0) {
				rt = 0;
			}
			if (1 < rt) {
				rt = 1;
			}
			return rt;
		}

	}
}
