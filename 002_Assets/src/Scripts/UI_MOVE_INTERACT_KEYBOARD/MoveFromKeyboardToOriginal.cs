/*
 * Tweens the object back to the position saved in OriginalPosition and settles in
 * ORIGINAL_POSITION when the tween ends. If focus returns mid-move, Update stops the tween and
 * switches straight to the raise move, which starts from wherever the object is and keeps the
 * earlier saved position.
 */
using UnityEngine;

namespace FSM.UI_MOVE_INTERACT_KEYBOARD {
	public class MoveFromKeyboardToOriginal : FSMBase<STATE> {
		private UIMovementInteractKeyboard _owner;

		private MoveFromKeyboardToOriginal(UIMovementInteractKeyboard owner, FSMPlayer<STATE> fsmPlayer) : base(fsmPlayer) {
			_owner = owner;
		}

		public static MoveFromKeyboardToOriginal Create(UIMovementInteractKeyboard owner, FSMPlayer<STATE> fsmPlayer) {
			MoveFromKeyboardToOriginal rt = new MoveFromKeyboardToOriginal(owner, fsmPlayer);

			if (rt == null) {
				Debug.LogError("moveFromKeyboardToOriginal Is null");
				return null;
			}

			return rt;

		}

		public override void Enter() {
			Debug.Log("MoveFromKeyboardToOriginal");
			StartMoveAnimation();
		}

		public override void Update() {
			if (_owner.EditTextIsFocused() == false){
				return;
			}

			// Edit 중이면 Tween 툴 동작 중시지기.
			_owner._tweenPosition.enabled = false;
			_fsmPlayer.ChangeState(STATE.MOVE_FROM_ORIGINAL_TO_KEYBOARD);
		}

		public override void Exit() { }



		/// <summary>
		/// Registered in StartMoveAnimation as the tween's only onFinished listener.
		/// </summary>
		public void CallbackTweenPositionAniEnd() {
			if (_fsmPlayer == null) {
				return;
			}

			_fsmPlayer.ChangeState(STATE.ORIGINAL_POSITION);
		}


		private void StartMoveAnimation() {
			if (_owner._tweenPosition == null) {
				_owner._tweenPosition = _owner.gameObject.AddComponent<TweenPosition>();
			}

			
			TweenPosition tweenPisition = _owner._tweenPosition;
			tweenPisition.worldSpace = true;
			tweenPisition.method = UITweener.Method.EaseInOut;
			// Starting from the current position lets an interrupted raise reverse smoothly from
			// midway.
			tweenPisition.from = _owner.transform.position;
			tweenPisition.to = _owner._originalPosition;
			tweenPisition.delay = 0;
			tweenPisition.duration = _owner._movdDurationTime;
			tweenPisition.style = UITweener.Style.Once;

			if (tweenPisition.enabled == false) {
				tweenPisition.enabled = true;
			}

			// The listener list is cleared before adding, so only this state's callback reacts to
			// the finish.
			tweenPisition.ResetToBeginning();
			tweenPisition.onFinished.Clear();
			tweenPisition.onFinished.Add(new EventDelegate(CallbackTweenPositionAniEnd));
		}
	}
}
